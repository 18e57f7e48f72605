/*
 * Left/right picker over the members of an enum type, held in a linked list and stepped with arrow
 * key messages; the label shows each member's ToString() text. A derived class fills it through
 * PopulateList<T>, optionally naming the default member, and can override SelectedItemChanged to
 * react to each new value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalEnumSelector : HorizontalSelector
{
    [SerializeField]
    UILabel _DisplayLabel;

    LinkedListNode<Enum> _CurrentNode;
    LinkedList<Enum> _MenuItems = new LinkedList<Enum>();

    Color _HighlightedColor = new Color(1, 0, 1, 1);

    void PopulateList(Type enumType, Enum defaultSelectedValue)
    {
        _MenuItems.Clear();

        // PopulateList clears the list before adding. AddItemsToList on its own appends, so
        // calling it directly adds to the items already there.
        AddItemsToList(Enum.GetValues(enumType), defaultSelectedValue);
    }

    public void AddItemsToList(Array enumValues, Enum defaultSelectedValue)
    {
        if (enumValues == null) { return; }

        foreach (var item in enumValues)
        {
            _MenuItems.AddLast((Enum)item);
        }

        if (defaultSelectedValue != null)
        {
            _CurrentNode = _MenuItems.Find(defaultSelectedValue);

            // A default that is not in the list falls back to the first member.
            if (_CurrentNode == null) { _CurrentNode = _MenuItems.First; }
        }
        else { _CurrentNode = _MenuItems.First; }

        if (_CurrentNode.Value == null) { return; }

        SelectedItemChanged(_CurrentNode.Value);
    }

    protected void PopulateList<T>() where T : struct, IComparable, IFormattable, IConvertible
    {
        PopulateList<T>(null);
    }

    protected void PopulateList<T>(Enum defaultSelectedValue) where T : struct, IComparable, IFormattable, IConvertible
    {
        // The constraints also admit structs such as int, so the enum check happens at run time:
        // PopulateList<int>() throws ArgumentException.
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("Supplied type must be an Enum!");
        }

        PopulateList(typeof(T), defaultSelectedValue);
    }

    #region Events

    void OnSelect(KeyCode key)
    {
        // Other keys keep the current member but still re-apply it.
        switch (key)
        {
            case KeyCode.RightArrow:
                _CurrentNode = CircularLinkedList.NextOrFirst<Enum>(_CurrentNode);
                break;
            case KeyCode.LeftArrow:
                _CurrentNode = CircularLinkedList.PreviousOrLast<Enum>(_CurrentNode);
                break;
        }

        SelectedItemChanged(_CurrentNode.Value);
        SetArrowHighlightState(key, _HighlightedColor);
    }

    protected virtual void SelectedItemChanged(Enum selectedItem)
    {
        SetLabelText(selectedItem.ToString());
    }

    #endregion

    protected void SetLabelText(string text)
    {
        if (_DisplayLabel == null)
        {
            return;
        }

        _DisplayLabel.text = text;
    }
}
