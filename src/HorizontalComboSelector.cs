/*
 * Base for left/right option pickers: a derived class supplies ComboInfo entries, and these become
 * (value, display text) pairs held in a linked list. Arrow key messages move a current node
 * through that list. Every node change, rebuild and Show call goes through SelectedItemChanged,
 * which derived selectors override to write the value into game settings around the base label
 * update. Options are built in Awake and rebuilt on OnEnable or OnLocalize whenever the language
 * differs from the one last recorded, so the text stays localized and the selection returns to the
 * default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public abstract class HorizontalComboSelector : HorizontalSelector
{
    [SerializeField]
    UILabel _DisplayLabel;

    [SerializeField]
    protected ComboInfo[] _CurrentOptions;

    /// <summary>
    /// Stays null until PopulateList runs; OnSelect and Show return early while it is null.
    /// </summary>
    LinkedListNode<Tuple<object, string>> _CurrentNode;
    LinkedList<Tuple<object, string>> _MenuItems = new LinkedList<Tuple<object, string>>();

    string _PreviousLanguage;

    Color _HighlightedColor = new Color(1, 0, 1, 1);

    protected abstract ComboInfo[] GetComboInfo();

    protected virtual void Awake()
    {
        CreateOptions();
    }

    void OnLocalize()
    {
        // _PreviousLanguage starts null, so the first OnEnable after Awake always rebuilds once
        // more and then records the language.
        if (Localization.language != _PreviousLanguage)
        {
            CreateOptions();
            _PreviousLanguage = Localization.language;
        }
    }

    protected virtual void CreateOptions()
    {
        // Gets the options from the derived class (normally from a serialized object)
        _CurrentOptions = GetComboInfo();

        if (_CurrentOptions == null || _CurrentOptions.Length == 0)
        {
            return;
        }

        // Organizes info in a tuple
        List<Tuple<object, string>> options = new List<Tuple<object, string>>();
        int len = _CurrentOptions.Length;
        Tuple<object, string> defaultValue = null;
        for (int i = 0; i < len; i++)
        {
            ComboInfo option = _CurrentOptions[i];
            options.Add(new Tuple<object, string>(option.Value, GetDisplayText(option)));

            // Only the first entry flagged _IsDefault counts. With none flagged, null is passed on
            // and the first entry becomes current.
            if (defaultValue == null && option._IsDefault)
            {
                // options[i] matches _CurrentOptions[i] because exactly one entry is added per pass.
                defaultValue = options[i];
            }
        }

        PopulateList(options, defaultValue);
    }

    protected virtual string GetDisplayText(ComboInfo option)
    {
        return string.Empty;
    }

    protected void PopulateList(IList<Tuple<object, string>> comboValues, Tuple<object, string> defaultSelectedValue = null)
    {
        _MenuItems.Clear();
        _CurrentNode = null;

        foreach (var item in comboValues)
        {
            _MenuItems.AddLast(item);
        }

        if (_CurrentNode == null)
        {
            if (defaultSelectedValue != null)
            {
                // Find uses Tuple value equality, so an earlier entry with the same value and text
                // would be chosen instead.
                _CurrentNode = _MenuItems.Find(defaultSelectedValue);
            }
            else
            {
                _CurrentNode = _MenuItems.First;
            }
        }

        // A rebuild re-applies the default through SelectedItemChanged, which overwrites any
        // setting the selector had written before.
        SelectedItemChanged(_CurrentNode.Value);
    }

    #region Events

    void OnSelect(KeyCode key)
    {
        if (_CurrentNode == null) { return; }
        // Keys other than the arrows leave the node unchanged, but the node is still re-applied
        // and no arrow is tinted.
        switch (key)
        {
            case KeyCode.RightArrow:
                _CurrentNode = CircularLinkedList.NextOrFirst<Tuple<object, string>>(_CurrentNode);
                break;
            case KeyCode.LeftArrow:
                _CurrentNode = CircularLinkedList.PreviousOrLast<Tuple<object, string>>(_CurrentNode);
                break;
        }
        PlayKeySound(key);

        SelectedItemChanged(_CurrentNode.Value);
        SetArrowHighlightState(key, _HighlightedColor);
    }

    void PlayKeySound(KeyCode key)
    {
        if (key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
        {
            SFXManager.Instance.PlaySound("SFX_UIclick", 1f, false);
        }
    }

    protected virtual void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        SetLabelText(selectedItem.Item2);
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

    public void Show()
    {
        if (_CurrentNode == null) { return; }
        SelectedItemChanged(_CurrentNode.Value);
    }

    void OnEnable()
    {
        OnLocalize();
    }
}
