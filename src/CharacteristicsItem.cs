/*
 * An empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class CharacteristicsItem : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
