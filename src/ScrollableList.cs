/*
 * Scrolls its own transform so the highlighted child stays inside the visible panel. Each
 * ScrollableItem reports its highlight through ScrollList. MoveCalculation measures the step from
 * the previous item, accumulates how far the selection has travelled, and moves a target position
 * when the selection passes the bottom or top of the view. Update then lerps to that target over
 * 0.2 seconds and refreshes the scrollbar. Awake must run and Initialize must be called before any
 * item is highlighted.
 */
using UnityEngine;

public class ScrollableList : MonoBehaviour
{
    [SerializeField]
    int _ItemsBeforeScrollEnabled = 7;

    [SerializeField]
    float ListItemMoveSpeed;

    [SerializeField]
    UIPanel _ScrollingPanel;
    public float PanelHeight
    {
        get
        {
            return _PanelHeight;
        }
    }

    [SerializeField]
    UIScrollBar _ScrollBar;

    ScrollableItem _PreviousItem;
    Vector3 _TargetOffset = Vector3.zero;
    Vector3 _PreviousPosition = Vector3.zero;
    Vector3 _OriginalPosition;
    Vector3 _PossibleNextPosition;

    float _PanelHeight;
    float _TotalHeight;
    float _TweenTime = 0.2f;
    float _ElapsedTime;

    bool _IsMoving;

    ScrollableItem[] _ScrollableItems;

    void Awake()
    {
        _OriginalPosition = transform.localPosition;
        _PanelHeight = _ScrollingPanel.height - 80;
    }

    public void Initialize()
    {
        _ScrollableItems = GetComponentsInChildren<ScrollableItem>();
        if (_ScrollBar != null)
        {
            _ScrollBar.gameObject.SetActive(IsScrollable());
        }
        Reset();
    }

    public bool IsScrollable(float totalItemsHeight)
    {
        return totalItemsHeight > _ScrollingPanel.height;
    }

    bool IsScrollable()
    {
        return _ScrollableItems.Length > _ItemsBeforeScrollEnabled;
    }

    public void Reset()
    {
        transform.localPosition = _OriginalPosition;
        _PossibleNextPosition = Vector3.zero;
        _TargetOffset = Vector3.zero;
    }

    public void ScrollList(ScrollableItem currentItem)
    {
        MoveCalculation(currentItem);
        _PreviousItem = currentItem;
    }

    void MoveCalculation(ScrollableItem currentItem)
    {
        // The first highlight only records the item, so scrolling begins from the second one.
        if (_PreviousItem == null)
        {
            return;
        }

        if (_ScrollingPanel != null)
        {
            Vector3 distance = _PreviousItem.transform.localPosition - currentItem.transform.localPosition;
            _PossibleNextPosition += distance;

            // The list height is estimated as one step times the item count, which assumes even
            // spacing.
            _TotalHeight = Mathf.Abs(distance.y) * _ScrollableItems.Length;

            if (_TotalHeight > _PanelHeight)
            {
                // With a 400 panel height and 40 steps, the 12th downward step gives 480 - 0 >
                // 440, so the target moves by 40; at the 13th step, 520 - 40 = 480 passes again.
                if (_PossibleNextPosition.y > _PanelHeight && distance.y > 0)
                {
                    if (_PossibleNextPosition.y - _TargetOffset.y > _PanelHeight + distance.y)
                    {
                        _ElapsedTime = 0;
                        _IsMoving = true;
                        _TargetOffset += distance;
                    }
                }
                else if (_PossibleNextPosition.y < _TargetOffset.y && distance.y < 0)
                {
                    _TargetOffset += distance;
                    if (_TargetOffset.y < 0)
                    {
                        _TargetOffset = Vector3.zero;
                    }
                    _ElapsedTime = 0;
                    _IsMoving = true;
                }
                _PreviousPosition = transform.localPosition;
            }
        }
    }

    void CalculateScrollbarValue()
    {
        if (_ScrollBar != null)
        {
            // With 15 items, a 600 total and a 400 panel height, customOffset is 80 and the range
            // passed runs from 0 to 120.
            float customOffset = (_TotalHeight / _ScrollableItems.Length) * 2;

            _ScrollBar.value = MathE.Map(transform.localPosition.y, 0, _TotalHeight - _PanelHeight - customOffset, 0, 1);
        }
    }

    void Update()
    {
        if (!_IsMoving)
        {
            return;
        }

        _ElapsedTime += Time.deltaTime;

        transform.localPosition = Vector3.Lerp(_PreviousPosition, _TargetOffset, _ElapsedTime / _TweenTime);

        CalculateScrollbarValue();

        if (_ElapsedTime >= _TweenTime)
        {
            _IsMoving = false;
        }
    }
}
