// Stand-in for NGUI's EventDelegate (a callback in a widget's onChange list: a method named on a behaviour as the
// scene wires it, called by reflection) and UIWidgetContainer (base of toggles, bars, popups).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    private readonly MonoBehaviour mTarget;
    private readonly string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Calls the method; a method on a destroyed or disabled target is skipped.
    public void Execute()
    {
        if (mTarget == null || !mTarget.enabled || string.IsNullOrEmpty(mMethodName))
        {
            return;
        }
        MethodInfo method = null;
        for (Type type = mTarget.GetType(); type != null && method == null; type = type.BaseType)
        {
            method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        }
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name);
            return;
        }
        method.Invoke(mTarget, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A copy, so a callback may change the list.
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public class UIWidgetContainer : MonoBehaviour
{
}
