namespace SoltaRix.Services.VideoView
{
    /// <summary>
    /// Versions configured with IsRotateAngleForA4 = 1 show A4 pages turned by 90 degrees.
    /// </summary>
    public class RotateAngleService : IRotateAngle
    {
        /// <summary>
        /// Adds 90 degrees to the angle when IsRotateAngleForA4 is 1; otherwise returns it unchanged.
        /// </summary>
        public int GetRotateAngleForA4(int angle)
        {
            if (App.SoftwareModel.IsRotateAngleForA4 == 1)
                return (angle + 90) % 360;
            return angle;
        }
    }
}
