namespace SoltaRix.Services.Navigation
{
    public interface IImageOutputFormat
    {
    }
}
