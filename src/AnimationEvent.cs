using UnityEngine;

/// <summary>
/// Lets Unity save and show these public fields in the Inspector.
/// </summary>
[System.Serializable]
public class AnimationEvent
{
	public GameObject go;
	public string functionName;	//Function script of the target object
	public float delay;

	public AnimationEvent()
	{
		
	}
}
