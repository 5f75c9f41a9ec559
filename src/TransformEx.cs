/*
 * Destroys every child of a transform and returns it for chaining.
 */
using UnityEngine;

public static class TransformEx
{
    public static Transform Clear(this Transform transform)
    {
        foreach (Transform child in transform)
             Object.Destroy(child.gameObject);

        return transform;
    }
}
