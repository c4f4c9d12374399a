using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class ImageSettingChangedEventArg : EventArgs
    {
    }
}
