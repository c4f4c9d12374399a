using SoltaRix.Enums;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The selected navigation changed; carries its parameters.
    /// </summary>
    public class NavigationSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The navigation selected now.
        /// </summary>
        public NavigationEnum Navigation { get; set; }

        /// <summary>
        /// The navigation selected before.
        /// </summary>
        public NavigationEnum PreNavigation { get; set; }

        /// <summary>
        /// The navigation a hot key runs.
        /// </summary>
        public NavigationEnum SelectedHotkeyNavigation { get; set; }

        public VideoParameterModel VideoParameter { get; set; }

        public NavigationParameterModel NavigationParameter { get; set; }

        public FolderParameterModel FolderParameter { get; set; }

        public TempFileParameterModel TempFileParameter { get; set; }

        public ToolBarParameterModel ToolBarParameter { get; set; }
    }
}
