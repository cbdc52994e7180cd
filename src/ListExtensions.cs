using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// A random element; the list must not be empty.
    /// </summary>
    public static T RandomItem<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
