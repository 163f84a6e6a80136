/*
 * Keeps one multicast delegate per event name in a lazily made singleton. Subscribe combines each
 * new handler onto that name's delegate, and Publish invokes the whole chain in subscription
 * order. A name nobody subscribed to is ignored.
 */
using System;
using System.Collections.Generic;
using miretor;

/// <summary>
/// Named game events: Publish runs every handler subscribed to that name.
/// </summary>
public class SEventSystem
{
    private readonly Dictionary<string, Action> handlers_ = new Dictionary<string, Action>();

    public static SEventSystem Instance
    {
        get { return Singleton<SEventSystem>.instance; }
    }

    public void Subscribe(string eventName, Action handler)
    {
        Action handlers;
        handlers_.TryGetValue(eventName, out handlers);
        // For a new name TryGetValue gives null, and null plus the handler is just the handler.
        handlers_[eventName] = handlers + handler;
    }

    public void Publish(string eventName)
    {
        Action handlers;
        if (handlers_.TryGetValue(eventName, out handlers))
        {
            handlers();
        }
    }
}
