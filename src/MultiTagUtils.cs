/*
 * Checks only the object's own MultiTag, not its parents'; an object with no MultiTag gives false.
 */
using UnityEngine;

public static class MultiTagUtils
{
    public static bool HasTag(GameObject gameObject, Tags tag)
    {
        MultiTag multiTag = gameObject.GetComponent<MultiTag>();
        return multiTag != null && System.Array.IndexOf(multiTag.tags, tag) >= 0;
    }
}
