/*
 * Extension that destroys every child of a transform, walking the indices from the last child to
 * the first.
 */
using UnityEngine;

namespace GameUtil
{
    public static class TransformExtensions
    {
        // destroys every child of the transform
        public static void DeleteAllChild(this Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
                Object.Destroy(transform.GetChild(i).gameObject);
        }
    }
}
