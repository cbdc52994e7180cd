/*
 * Tracks the objects inside the player's trigger and passes each enter and exit to every
 * registered item checker. collidedObjects holds each object once, and an exit removes it and
 * calls UncheckItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects;
    [SerializeField]
    public List<IItemChecker> itemCheckers;

    private void Awake()
    {
        // Creates an empty list when none is serialized, so the trigger loops run with no
        // checkers.
        if (itemCheckers == null)
        {
            itemCheckers = new List<IItemChecker>();
        }
    }

    // ДЕЙСТВИЯ
    public void OnTriggerEnter(Collider col)
    {
        if (!collidedObjects.Contains(col.gameObject))
            collidedObjects.Add(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].CheckItem(col.gameObject);
        }
    }

    public void OnTriggerExit(Collider col)
    {
        collidedObjects.Remove(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].UncheckItem(col.gameObject);
        }
    }
}
