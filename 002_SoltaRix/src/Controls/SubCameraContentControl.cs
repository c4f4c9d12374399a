namespace SoltaRix.Controls
{
    public class SubCameraContentControl
    {
    }
}
