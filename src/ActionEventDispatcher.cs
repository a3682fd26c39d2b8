using System;
using System.Collections.Generic;

/// <summary>
/// Handlers by ActionID; a post calls each handler of that id with the param. A handler is
/// removed only by an equal delegate (same method and target).
/// </summary>
public class ActionEventDispatcher : Singleton<ActionEventDispatcher>
{
    private readonly Dictionary<ActionEnums.ActionID, Action<object>> events = new Dictionary<ActionEnums.ActionID, Action<object>>();

    public ActionEventDispatcher RegisterEvent(ActionEnums.ActionID actionID, Action<object> callback)
    {
        events.TryGetValue(actionID, out var current);
        events[actionID] = current + callback;
        return this;
    }

    public ActionEventDispatcher RemoveEvent(ActionEnums.ActionID actionID, Action<object> callback)
    {
        if (events.TryGetValue(actionID, out var current)) events[actionID] = current - callback;
        return this;
    }

    public ActionEventDispatcher PostEvent(ActionEnums.ActionID actionID, object param)
    {
        if (events.TryGetValue(actionID, out var current)) current?.Invoke(param);
        return this;
    }
}
