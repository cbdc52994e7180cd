/*
 * Cycles a SmoothFollow camera through a list of targets and wraps back to the first after the
 * last. Index 0 turns wall clipping and damping on, index 1 turns both off, and any higher index
 * leaves them as they were.
 */
using UnityEngine;

public class CamChanger : MonoBehaviour {
    public Transform[] targets;
    public SmoothFollow smoothFollow;
    public int index;

	// Use this for initialization
	void Start () {
        SetCam();

    }

    public void ChangeCam()
    {
        index += 1;
        SetCam();
    }

    void SetCam()
    {
        // This check also resets an index that was set past the end in the inspector before Start
        // runs.
        if(index >= targets.Length)
        {
            index = 0;
        }
        smoothFollow.target = targets[index];
        switch(index)
        {
            case 0:
                smoothFollow.useWallClip = true;
                smoothFollow.useDamping = true;
                break;
            case 1:
                smoothFollow.useWallClip = false;
                smoothFollow.useDamping = false;
                break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
