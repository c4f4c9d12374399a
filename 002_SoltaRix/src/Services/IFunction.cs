using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;

namespace SoltaRix.Services
{
    /// <summary>
    /// A navigation page that captures with the given settings.
    /// </summary>
    public interface IFunction
    {
        void ExcuteAction(NavigationEnum navigation, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, ServiceModel serviceModel = null);
    }
}
