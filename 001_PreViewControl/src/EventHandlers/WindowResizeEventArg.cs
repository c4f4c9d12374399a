/*
 * Carries no data, so handlers learn only that the event was raised.
 */
using System;

namespace PreViewControl.EventHandlers
{
    public class WindowResizeEventArg : EventArgs
    {
    }
}
