namespace SoltaRix.Services.SubCamera
{
    public interface ISubCameraCapture
    {
    }
}
