using System.Collections.Generic;
using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.Services.Exists
{
    /// <summary>
    /// A navigation that sends a list of captured files.
    /// </summary>
    public interface ISend
    {
        void SendAction(List<string> srcPathList, BaseNavigationViewModel baseVm);
    }
}
