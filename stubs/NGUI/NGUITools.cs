// Stand-in for NGUI's NGUITools helpers the game uses. SetActive(go, true) activates the object and, where none
// of an object's children is active, its children in turn (so a hierarchy switched off child by child comes
// back); SetActive(go, false) deactivates the object alone.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform);
        }
        else
        {
            go.SetActive(false);
        }
    }

    private static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                return;
            }
        }
        foreach (Transform child in t)
        {
            Activate(child);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    // The component on the object itself or on its nearest parent that has one.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
