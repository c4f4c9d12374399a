namespace SoltaRix.Controls
{
    public class GifImage
    {
    }
}
