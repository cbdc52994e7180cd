/*
 * Spawns one copy of prefabs at each child transform, copying its position, rotation and local
 * scale. Copies come in batches of numbersInOneFrame, with a pause of pauseBetweenInstantiate
 * before each batch, and are parented under this object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Moment instantiate objects
/// On chindren object's must be transforms of prefabs
/// </summary>
public class LoadingPrefabs : MonoBehaviour 
{
    public GameObject prefabs;
    [Range(1,1000)]
    public int numbersInOneFrame = 100;
    Transform[] points;
    [Range(0.01f, 1f)]
    public float pauseBetweenInstantiate;
    YieldInstruction yi;

    Transform selfTransform;

    void Awake () 
    {
        selfTransform = transform;
        if (prefabs != null)
        {
            // The result includes this object's own transform at index 0, so a spawn needs at
            // least one child. The array is taken before spawning, so new copies never become
            // spawn points.
            points = selfTransform.GetComponentsInChildren<Transform>();
            if (points.Length>1)
            {
                yi = new WaitForSeconds(pauseBetweenInstantiate);                
                StartCoroutine(InstantiateObjects());
            }
        }
	}

    IEnumerator InstantiateObjects()
    {
        // Starts at 1 to skip this object's own transform.
        int i = 1;
        int len = points.Length;
        while (i < len)
        {
            // The pause comes before every batch, including the first.
            yield return yi;
            for (int j = 0; j < numbersInOneFrame; j++)
            {
                if (i + j >= len)
                {
                    break;
                }
                Transform t = Instantiate(prefabs, points[i + j].position, points[i + j].rotation).transform;
                t.localScale = points[i + j].localScale;
                t.SetParent(selfTransform);
            }
            // Example: 250 children with 100 per batch gives a length of 251. The batches cover
            // indices 1–100, 101–200 and 201–250.
            i += numbersInOneFrame;
        }
    }
}
