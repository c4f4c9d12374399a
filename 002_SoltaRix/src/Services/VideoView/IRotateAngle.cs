namespace SoltaRix.Services.VideoView
{
    public interface IRotateAngle
    {
    }
}
