/*
 * Builds and drives a carousel from the CarouselSceneObject children of this object. Awake keeps
 * only the children that either have no PlatformMenuItem or are allowed on the current platform,
 * sorts them by GameObject name, and makes the first one current. Start gives each item its
 * position in that order as an index, which MoveIcons uses to lay items along _IconPath around the
 * midpoint 0.5. OnSelect moves the current node with the arrow keys, and UpdateSelector turns a
 * continue press into options selection. _IsInOptionsSelection and _IsAnimating block both of
 * these input paths, and LeaveModeOptionsSelect clears the first of them one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CarouselSelector : MonoBehaviour
{
    #region Member Vars
    [SerializeField]
    private float _MoveTime = 0.15f;
    [SerializeField]
    private PathRoot _IconPath;
    
    private LinkedListNode<CarouselSceneObject> _CurrentNode;
    private LinkedList<CarouselSceneObject> _CarouselItems = new LinkedList<CarouselSceneObject>();
    private CarouselBaseScreen _BaseSelectScreen;
    
    private bool _IsInOptionsSelection;
    private bool _IsAnimating;

    #endregion

    #region Properties

    public PathRoot IconPath
    {
        get { return _IconPath; }
    }

    public bool IsInOptionsSelection
    {
        get { return _IsInOptionsSelection; }
        set { _IsInOptionsSelection = value; }
    }

    public CarouselBaseScreen BaseSelectScreen
    {
        get { return _BaseSelectScreen; }
    }

    public bool IsAnimating
    {
        get { return _IsAnimating; }
        set { _IsAnimating = value; }
    }

    private CarouselSceneObject CurrentItem
    {
        get { return _CurrentNode.Value; }
    }

    public float MoveTime
    {
        get { return _MoveTime; }   
    }
    #endregion

    #region Built-In Functions

    void Awake()
    {
        // Passing true also collects inactive children, so hidden items still become carousel
        // entries.
        List<CarouselSceneObject> iconList = new List<CarouselSceneObject>(GetComponentsInChildren<CarouselSceneObject>(true));

        iconList = iconList.Where(item =>
                                {
                                    PlatformMenuItem menuItem = item.GetComponent<PlatformMenuItem>();

                                    if (menuItem == null)
                                        return true;

                                    return menuItem.IsAllowedOnCurrentPlatform();
                                })
                           .ToList();

        // Sorting by name sets both the left/right neighbour order and the index each item gets in
        // InitializeCarouselItems.
        iconList.Sort(delegate(CarouselSceneObject item, CarouselSceneObject other)
        {
            return item.name.CompareTo(other.name);
        });

        _CarouselItems = new LinkedList<CarouselSceneObject>(iconList);
        // When no item passes the filter, First is null, and the null checks in
        // DetermineNextSelectedIcon and MoveIcons make those methods do nothing.
        _CurrentNode = _CarouselItems.First;
    }

    void Start()
    {
        InitializeCarouselItems();
    }
    #endregion
    
    
    #region Public Methods
    public void SetMenuScreen(CarouselBaseScreen baseSelectScreen)
    {
        _BaseSelectScreen = baseSelectScreen;
    }

    private void InitializeCarouselItems()
    {
        int i = 0;
        foreach(CarouselSceneObject item in _CarouselItems)
        {
            // Indices run from 0 to Count-1 in sorted order, and MoveIcons positions items from
            // these values.
            item.Initialize(this, i++);
        }
    }

    public void UpdateSelector(IEnumerable<IPlayerControl> menuControls)
    {
        // All controller input is ignored while icons animate or a platform overlay is shown.
        if (_IsAnimating || PlatformOverlayController.IsOverlayOn)
            return;

        // Only the first controller reporting a continue press is handled; the break stops later
        // controllers from triggering a second selection or a second sound in the same call.
        foreach (IPlayerControl controller in menuControls)
        {
            if (controller.CheckContinueButton())
            {
                // The locked sound plays instead when there is no current node, the carousel is
                // already in options selection, or the current item reports it is not selectable.
                if (_CurrentNode != null && !_IsInOptionsSelection && CurrentItem.IsSelectable())
                {
                    SFXManager.Instance.PlaySound("SFX_UI_Carousel_Select");
                    _IsInOptionsSelection = true;

                    CurrentItem.IconTriggered();

                    if (_BaseSelectScreen != null)
                    {
                        _BaseSelectScreen.DisableNotify = false;
                    }
                }
                else
                {
                    SFXManager.Instance.PlaySound("SFX_UIOptionLocked");
                }
                break;
            }
        }
    }

    public void LeaveModeOptionsSelect()
    {
        ShowAllIcons();

        CurrentItem.LeaveOptionsSelect();

        // The flag is cleared at the end of the frame, so code running later in this frame still
        // sees options selection and does not treat the same press as a new carousel action.
        StartCoroutine(WaitToChangeState());

        if (_BaseSelectScreen != null)
        {
            _BaseSelectScreen.DisableNotify = true;
        }
    }

    private IEnumerator WaitToChangeState()
    {
        yield return new WaitForEndOfFrame();

        _IsInOptionsSelection = false;
    }

    public void OnSelect(KeyCode key)
    {
        if (_IsInOptionsSelection == false && _IsAnimating == false)
        {
            bool nextIconSelected = DetermineNextSelectedIcon(key);
                
            if(nextIconSelected)
                MoveIcons();
        }
    }

    private bool DetermineNextSelectedIcon(KeyCode key)
    {
        if (_CurrentNode == null)
            return false;

        LinkedListNode<CarouselSceneObject> previous = _CurrentNode;
        LinkedListNode<CarouselSceneObject> next = null;

        // Any key other than the left or right arrow leaves next null, so the method returns false
        // and nothing moves.
        switch (key)
        {
            case KeyCode.RightArrow:
                next = _CurrentNode.NextOrFirst();
                break;
            case KeyCode.LeftArrow:
                next = _CurrentNode.PreviousOrLast();
                break;
        }

        // The previous != next check skips the select/deselect pair when stepping lands on the
        // same node.
        if (previous != next && next != null)
        {
            _CurrentNode = next;
            
            // The new item is selected before the old one is deselected.
            CurrentItem.IconSelected();

            previous.Value.IconDeselected();

            return true;
        }

        return false;

    }

    public void Enter(bool resetMenu)
    {
        if (resetMenu == true)
        {
            // Forcing the flag false makes the layout block below always run on a reset.
            _IsInOptionsSelection = false;
            ResetIcons();
        }

        if (_IsInOptionsSelection == false)
        {
            if (_BaseSelectScreen != null)
            {
                _BaseSelectScreen.DisableNotify = true;
            }

            // MoveIcons also plays the scroll sound, so entering the screen makes that sound too.
            MoveIcons();
            CurrentItem.IconSelected();
            CurrentItem.ResetPosition();
            ShowAllIcons();
            HideOptionContainers();

            SetIconFadeAmount();

            _IsAnimating = false;
        }
    }

    private void ResetIcons()
    {
        foreach (CarouselSceneObject item in _CarouselItems)
        {
            item.Reset();   
        }
    }

    private void SetIconFadeAmount()
    {
        foreach (CarouselSceneObject item in _CarouselItems)
        {
            if (item == CurrentItem)
            {
                item.SetToFullHighlight();
            }
            else
                item.SetToPartialHighlight();
        }
    }

    private void MoveIcons()
    {
        if (_CurrentNode == null)
            return;

        // Example with 5 items: the increment is 0.5/4 = 0.125, and with current index 2 the items
        // at indices 0 to 4 go to 0.25, 0.375, 0.5, 0.625 and 0.75. Because items keep their
        // sorted indices, moving from the last item to the first slides every item rather than
        // wrapping around.
        int newIndex = CurrentItem.Index;
        float pathIncrement = GetPathIncrement();

        foreach (CarouselSceneObject item in _CarouselItems)
        {
            float percent = 0;

            if (item.Index == newIndex)
            {
                percent = 0.5f;
            }
            else
                if (item.Index < newIndex)
                {
                    percent = 0.5f - (pathIncrement * (newIndex - item.Index));
                }
                else if (item.Index > newIndex)
                {
                    percent = 0.5f + pathIncrement * (item.Index - newIndex);
                }

            item.TweenToPercent(percent, _IconPath);
        }

        SFXManager.Instance.PlaySound("SFX_UI_Carousel_Scroll");
        
    }

    private float GetPathIncrement()
    {
        // The increment times the largest index gap (Count-1) is at most 0.5, so percents stay
        // within 0 to 1. With 3 items, 0.25 is capped to 0.2. With 1 item, the float division
        // gives infinity, so the result is 0.2.
        float pathIncrement = 0.5f / (_CarouselItems.Count - 1);
        return pathIncrement < 0.2f ? pathIncrement : 0.2f;
    }

    public void HideUnselectedItems()
    {
        foreach (CarouselSceneObject item in _CarouselItems)
        {
            if (item != CurrentItem)
                item.FadeIconOut();
        }
    }

    private void HideOptionContainers()
    {
        foreach (CarouselSceneObject item in _CarouselItems)
        {
            item.ForceHideOptionsContainer();
        }   
    }

    private void ShowAllIcons()
    {
        foreach (CarouselSceneObject item in _CarouselItems)
        {
            item.FadeIconIn();
        }
    }

    #endregion
}
