/*
 * Has only an empty OnEnable, so enabling it does nothing.
 */
using UnityEngine;

public class CheckIOS : MonoBehaviour 
{	
    void OnEnable()
    {
    }
}
