/*
 * Extension methods on Unity's Transform for switching child objects on and off and for destroying
 * them. SetOneChildActive turns every direct child off through SetAllChildInactive and then sets
 * the named child through SetChildActive, so with the default true only that child stays active.
 */
using UnityEngine;
public static class TransExtensions //trans expand
{
    public static Transform SetOneChildActive(this Transform trans, string childName, bool active = true)
    {
        SetAllChildInactive(trans);
        return SetChildActive(trans, childName, active);
    }

    public static Transform SetChildActive(this Transform trans, string childName, bool active = true)
    {
        // A plain name checks the direct children only, and the first exact name match wins.
        Transform child = trans.Find(childName);
        if (child != null)
            child.gameObject.SetActive(active);
        return child;
    }

    public static void SetAllChildInactive(this Transform trans)
    {
        // childCount is read once before the loop; deactivating a child does not remove it, so the
        // cached count stays correct.
        for (int i = 0, max = trans.childCount; i < max; i++)
        {
            GameObject go = trans.GetChild(i).gameObject;
            go.SetActive(false);
        }
    }

    public static void DeleteAllChild(this Transform trans)
    {
        int childCount = trans.childCount;
        if (childCount == 0)
        {
            return;
        }
        // Walks from the last index down. Destroy takes effect later in the frame, so the children
        // are still counted until then.
        for (int i =childCount- 1; i >= 0; i--)
        {
            GameObject go = trans.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }
    }
}
