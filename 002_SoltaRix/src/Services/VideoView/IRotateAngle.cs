namespace SoltaRix.Services.VideoView
{
    /// <summary>
    /// Gives the preview angle of the navigations that rotate by the software version.
    /// </summary>
    public interface IRotateAngle
    {
        int GetRotateAngleForA4(int angle);
    }
}
