/*
 * Has only an empty OnEnable, so enabling it does nothing.
 */
using UnityEngine;

public class CheckAmazon : MonoBehaviour 
{
    void OnEnable()
    {
    }
}
