namespace SoltaRix.ViewModels
{
    public class ImageGrid
    {
    }
}
