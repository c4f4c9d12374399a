namespace SoltaRix.Models.TempFile
{
    public class PageSelector
    {
    }
}
