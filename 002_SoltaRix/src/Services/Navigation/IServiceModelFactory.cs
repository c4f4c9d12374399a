using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Makes the service model of a capture and sets the rectangles it is cropped to.
    /// </summary>
    public interface IServiceModelFactory
    {
        ServiceModel CreateServiceModel(NavigationEnum navigation, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, string childPath);
        void SetCroppingRect(ServiceModel serviceModel);
        void SetSubCroppingRect(ServiceModel serviceModel, bool isAutomatic, ref bool isRemove);
    }
}
