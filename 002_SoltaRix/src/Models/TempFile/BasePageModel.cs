namespace SoltaRix.Models.TempFile
{
    public class BasePageModel
    {
    }
}
