using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Clones a hidden template object once per data item, stacking the clones downward, and owns the
/// clones until cleared.
/// </summary>
public class MenuGenerator : MonoBehaviour
{
    /* Member containing reference to the item that the generator will spawn */
    [SerializeField]
    private GameObject menuItemObject;

    /* Member containing reference to menu linker */
    [SerializeField]
    protected MenuItemLinker _MenuLinker;

    /* Member representing vertical spacing */
    [SerializeField]
    private float _VerticalSpacing = .1f;

    /* Member holding reference to all currently generated menu items */
    private List<GameObject> _CurrentItems = new List<GameObject>();

    /* Method responsible for generating the menu */
    public void Generate<T>(IEnumerable<T> itemsToGenerate, Action<GameObject, T> onItemCreatedAction, Action onMenuGenerated)
    {
        Vector3 itemPosition = menuItemObject.transform.position;

        /* Hide the base menu item */
        menuItemObject.SetActive(false);

        /* Get the vertical spacing from the current resolution */
        var verticalSpacing = DetermineVerticalSpacing();

        Vector3 _CurrentSpot = Vector3.zero;

        // A null list returns before linking and before onMenuGenerated, unlike an empty list,
        // which still runs both.
        if (itemsToGenerate == null)
            return;

        foreach (T item in itemsToGenerate)
        {
            /* Copy the base item object */
            GameObject generatedItem = Instantiate(menuItemObject, itemPosition + _CurrentSpot, Quaternion.identity) as GameObject;
            generatedItem.SetActive(true);

            // The parent is set after instantiation, so the scale is copied back from the
            // template.
            generatedItem.transform.parent = menuItemObject.transform.parent;
            generatedItem.transform.localScale = menuItemObject.transform.localScale;

            /* Do any custom init here */
            if (onItemCreatedAction != null)
            {
                onItemCreatedAction.Invoke(generatedItem, item);
            }

            /* Add the item to the current items list */
            _CurrentItems.Add(generatedItem);
            
            /* Adjust the next created menus position */
            _CurrentSpot = new Vector3(0f, _CurrentSpot.y - verticalSpacing, 0f);
        }
        
        /* Link the menu items if there is a reference to the item linker */
        if (_MenuLinker != null)
        {
            // Linking runs after all items exist so each can be chained to its neighbours.
            _MenuLinker.LinkMenuItems();
        }

        /* Invoke on menu created delegate if available */
        if (onMenuGenerated != null)
        {
            onMenuGenerated.Invoke();
        }
    }

    protected float DetermineVerticalSpacing()
    {
        float verticalSpacing = 0.0f;

        /* 16x10 Aspect Ratio*/
        if (Camera.main.aspect > 1.59 && Camera.main.aspect < 1.62)
        {
            // Aspect near 1.6 scales spacing down; 0.1 gives about 0.088.
            verticalSpacing = _VerticalSpacing * 0.8791209f;
        }
        else if (Camera.main.aspect > 1.3 && Camera.main.aspect < 1.4)
        {
            // Aspect near 4:3 scales by 800/1050; 0.1 gives about 0.076.
            verticalSpacing = _VerticalSpacing * 800 / 1050;
        }
        else
        {
            verticalSpacing = _VerticalSpacing;
        }

        return verticalSpacing;
    }

    /* Method responsible for removing generated items from the generators queue */
    public void ClearPreviousItems()
    {
        foreach (GameObject currentItem in _CurrentItems)
        {
            // Destroy is deferred to frame end, but the list is cleared now so later generations
            // start empty.
            Destroy(currentItem);
        }

        _CurrentItems.Clear();
    }
}
