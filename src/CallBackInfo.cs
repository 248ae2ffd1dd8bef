using System;
using System.Collections;

/// <summary>
/// Holds named Action callbacks in a string-keyed table, so one object can carry a separate handler
/// for each result.
/// </summary>
public class CallBackInfo
{
    Hashtable callbacks = new Hashtable();

    public CallBackInfo()
    {

    }

    public void Set(string key, Action value)
    {
        callbacks[key] = value;
    }

    /// <summary>
    /// Returns null for an unknown key, which Add and Run both depend on.
    /// </summary>
    public Action Get(string key)
    {
        return (Action)callbacks[key];
    }

    public void Add(string key, Action value)
    {
        // Combining a null entry with value yields just value, so the first Add for a key acts
        // like Set.
        Set(key, Get(key) + value);
    }

    public void Run(string key)
    {
        Action cb = (Action)callbacks[key];
        if (cb != null)
            cb();
    }
}
