using System.Collections.Generic;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services
{
    /// <summary>
    /// A navigation that exports a list of captured files.
    /// </summary>
    public interface IExport
    {
        void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList);
    }
}
