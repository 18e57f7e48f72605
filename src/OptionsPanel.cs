/*
 * Shows and hides one options panel. Show tints the title magenta and activates the panel. Hide
 * restores a white title, resets every PaintStroke under its menu items, inactive ones included,
 * and deactivates it. GetCurrentSelectedItem returns the first item of the MenuItemLinker on this
 * object.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour 
{
    [SerializeField]
    private UILabel _PanelLabel;
    
    private MenuItemLinker _ItemLinker;
	void Start () 
    {
        GetMenuItemLinker();
	}
    private void GetMenuItemLinker()
    {
        if (_ItemLinker != null)
        {
            return;
        }

        _ItemLinker = GetComponent<MenuItemLinker>();
    }

    public MenuItemBase GetCurrentSelectedItem()
    {
        // Looks up the linker on demand, because this can run before Start.
        GetMenuItemLinker();

        return _ItemLinker.GetFirstMenuItem();
    }

    public void Show()
    {
        _PanelLabel.color = new Color(255f / 255f, 0f, 255f / 255f);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _PanelLabel.color = Color.white;
        var items = GetComponentsInChildren<MenuItemBase>(true);
        foreach (var item in items)
        {
            var strokes = item.GetComponentsInChildren<PaintStroke>(true);
            foreach (var stroke in strokes)
            {
                if (stroke != null)
                {
                    stroke.Reset();
                }
            }
        }

        gameObject.SetActive(false);
    }
}
