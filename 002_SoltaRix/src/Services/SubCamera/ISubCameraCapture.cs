using SoltaRix.Models.Services;

namespace SoltaRix.Services.SubCamera
{
    /// <summary>
    /// Adds the sub camera picture to a capture of the main camera.
    /// </summary>
    public interface ISubCameraCapture
    {
        void BeforeSingleCapture(ServiceModel serviceModel);
        void AfterCapture(ServiceModel serviceModel);
    }
}
