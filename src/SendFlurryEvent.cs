using UnityEngine;

public class SendFlurryEvent : MonoBehaviour
{
    /// <summary>
    /// Does nothing when no LANRIDORFlurry instance exists.
    /// </summary>
    public void SetStringEvent(string strEvent)
    {
        if (LANRIDORFlurry.Instance)
        {
            LANRIDORFlurry.Instance.pSetEventStr(strEvent) ;
        }
    }
}
