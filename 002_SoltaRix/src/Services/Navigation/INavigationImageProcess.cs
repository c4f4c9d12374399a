using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Runs the image processing of a capture on one image of the service model.
    /// </summary>
    public interface INavigationImageProcess
    {
        void NavigationImageProcess(ServiceModel serviceModel, int index, int PictureClassType = 0);
    }
}
