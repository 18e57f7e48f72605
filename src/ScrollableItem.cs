/*
 * Marks a child of a ScrollableList; on a highlight message it asks the nearest parent list, found
 * once and cached, to scroll to it.
 */
using UnityEngine;

public class ScrollableItem : MonoBehaviour
{
    ScrollableList _ParentList;
    public ScrollableList ParentList
    {
        get
        {
            if (_ParentList == null)
            {
                _ParentList = NGUITools.FindInParents<ScrollableList>(gameObject);
            }
            return _ParentList;
        }
    }

    void OnHighlight()
    {
        ParentList.ScrollList(this);
    }
}
