using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Fills the option lists shown in the navigation panels.
    /// </summary>
    public interface IOptionContent
    {
        void GetAutomaticDesktopCroppingByConfig(ObservableCollection<CroppingOptionModel> obc);
    }
}
