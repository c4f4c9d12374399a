using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The image setting (colour mode) changed.
    /// </summary>
    public class ImageSettingChangedEventArg : EventArgs
    {
        public ImageSettingEnum ImageSetting { get; set; }
    }
}
