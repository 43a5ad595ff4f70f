/*
 * Static, process-wide event that any code can subscribe to and raise through RaiseMyCustomEvent.
 */
using System;

namespace CalvoRo.Helpers;

public class CustomEventHandler
{
    public static event EventHandler CustomEvent; // Define event.

    public static void RaiseMyCustomEvent(object sender, EventArgs args)
    {
        // Invoking an event with no subscribers would throw, so raising is skipped in that case.
        if (CustomEvent != null)
            CustomEvent.Invoke(sender, args);
    }
}
