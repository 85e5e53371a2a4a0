// Stand-in for the native mobile popup plug-in: prints the popup and keeps it open until the
// host presses one of its buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MNPopup
{
    /// <summary>
    /// The popup on the screen, or null.
    /// </summary>
    public static MNPopup shown;
    public readonly string title;
    public readonly string message;
    readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void AddAction(string label, Action callback)
    {
        actions[label] = callback;
    }

    public void Show()
    {
        shown = this;
        Debug.Log("Popup: " + title + " | " + message + " | buttons: " + string.Join(", ", actions.Keys));
    }

    // Presses a button: closes the popup and calls its callback.
    public static bool Press(string label)
    {
        if (shown == null || !shown.actions.TryGetValue(label, out Action callback))
        {
            return false;
        }
        shown = null;
        callback();
        return true;
    }
}
