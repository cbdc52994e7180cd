/*
 * Base shop panel with empty virtual hooks for setup, opening, closing and selection by index.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    protected bool initialized = false;

    public virtual void Initialize()
    {

    }

    public virtual void OnOpen()
    {

    }

    public virtual void OnClose()
    {

    }

    public virtual void Select(int index)
    {

    }
}
