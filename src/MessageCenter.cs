using System.Collections.Generic;

/// <summary>
/// Static message bus: handlers are registered by message name, several per name.
/// </summary>
public static class MessageCenter
{
    private static readonly Dictionary<string, System.Action<ParamData>> listeners = new Dictionary<string, System.Action<ParamData>>();

    public static void AddMsgListener(string msgName, System.Action<ParamData> handler)
    {
        listeners.TryGetValue(msgName, out var handlers);
        listeners[msgName] = handlers + handler;
    }

    /// <summary>
    /// Calls every handler of that name; does nothing where there is none.
    /// </summary>
    public static void SendMessage(string msgName)
    {
        if (listeners.TryGetValue(msgName, out var handlers))
        {
            handlers(null);
        }
    }

    /// <summary>
    /// Drops every handler, so that the next scene starts clean.
    /// </summary>
    public static void ClearALLMessageListener()
    {
        listeners.Clear();
    }
}
