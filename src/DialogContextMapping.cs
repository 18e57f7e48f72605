/*
 * Pairs a dialog context and event type with an optional callback that can be looked up and run.
 */
using System;

public class DialogContextMapping
{
    public DialogContextMapping(System.Enum context, DialogEventType eventType)
        : this (context, eventType, null)
    {
    }

    public DialogContextMapping(System.Enum context, DialogEventType eventType, Action callback)
    {
        Context = context;
        EventType = eventType;
        _Callback = callback;
    }

    private Action _Callback;

    public System.Enum Context { get; private set; }
    public DialogEventType EventType { get; private set; }

    public bool IsProperMapping(System.Enum context, DialogEventType eventType)
    {
        // object.Equals compares boxed enums by type and value, so equal numbers from two
        // different enum types do not match, and a null context matches only null.
        return object.Equals(Context, context) &&
            object.Equals(EventType, eventType);
    }

    public void TriggerEvent()
    {
        if (_Callback != null)
        {
            _Callback();
        }
    }
}
