using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the target, looking at it; damping eases the move and wall clip
/// keeps the camera in front of a collider between them.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 6f;
    public float height = 3f;
    public float damping = 5f;
    public bool useWallClip = true;
    public bool useDamping = true;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }

        Vector3 wantedPosition = target.position - target.forward * distance + Vector3.up * height;
        RaycastHit hit;
        if (useWallClip && Physics.Linecast(target.position, wantedPosition, out hit))
        {
            wantedPosition = hit.point + (target.position - hit.point).normalized * 0.2f;
        }

        transform.position = useDamping ? Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime) : wantedPosition;
        transform.LookAt(target);
    }
}
