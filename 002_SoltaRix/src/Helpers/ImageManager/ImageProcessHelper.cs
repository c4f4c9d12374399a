namespace SoltaRix.Helpers.ImageManager
{
    public static class ImageProcessHelper
    {
    }
}
