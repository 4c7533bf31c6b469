using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The on-screen buttons call a key's handlers through Call, and the labels read a key's readout
/// through Get.
/// </summary>
public static class GameGUI
{
    static Dictionary<string, Action<object[]>> presses = new Dictionary<string, Action<object[]>>();
    static Dictionary<string, Func<object>> readouts = new Dictionary<string, Func<object>>();

    public static void RegisterP(string key, Action<object[]> handler)
    {
        presses[key] = handler;
    }

    public static void RegisterPAdd(string key, Action<object[]> handler)
    {
        Action<object[]> old;
        presses.TryGetValue(key, out old);
        presses[key] = old + handler;
    }

    public static void Register(string key, Func<object> readout)
    {
        readouts[key] = readout;
    }

    public static void Call(string key, params object[] values)
    {
        Action<object[]> handlers;
        if (!presses.TryGetValue(key, out handlers) || handlers == null)
            return;
        foreach (Action<object[]> h in handlers.GetInvocationList())
        {
            // Handlers of destroyed objects are skipped.
            if (h.Target is UnityEngine.Object && !(UnityEngine.Object)h.Target)
                continue;
            h(values);
        }
    }

    public static object Get(string key)
    {
        Func<object> readout;
        return readouts.TryGetValue(key, out readout) ? readout() : null;
    }
}
