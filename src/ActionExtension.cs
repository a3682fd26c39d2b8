/*
 * Extension methods let an ActionID register, remove or post its own event through the
 * ActionEventDispatcher singleton, so callers can write id.PostActionEvent(x) without reaching the
 * dispatcher directly.
 */
using System;

public static class ActionExtension
{
    public static ActionEventDispatcher RegisterActionEvent(this ActionEnums.ActionID actionID, Action<object> callback)
    {
        // When InstanceAwake gives null, nothing is registered and null is returned, so callers
        // should not rely on a non-null result.
        if (Singleton<ActionEventDispatcher>.InstanceAwake() == null) return null;

        return Singleton<ActionEventDispatcher>.Instance.RegisterEvent(actionID, callback);
    }

    public static ActionEventDispatcher RemoveActionEvent(this ActionEnums.ActionID actionID, Action<object> callback)
    {
        if (Singleton<ActionEventDispatcher>.InstanceAwake() == null) return null;

        return Singleton<ActionEventDispatcher>.Instance.RemoveEvent(actionID, callback);
    }

    public static ActionEventDispatcher PostActionEvent(this ActionEnums.ActionID actionID, object param = null)
    {
        if (Singleton<ActionEventDispatcher>.InstanceAwake() == null) return null;

        return Singleton<ActionEventDispatcher>.Instance.PostEvent(actionID, param);
    }
}
