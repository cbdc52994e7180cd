using UnityEngine;

/// <summary>
/// Told by PlayerTriggerCollider of each object that enters or leaves the hero's trigger.
/// </summary>
public interface IItemChecker
{
    void CheckItem(GameObject item);
    void UncheckItem(GameObject item);
}
