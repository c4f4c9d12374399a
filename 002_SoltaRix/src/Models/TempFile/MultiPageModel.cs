namespace SoltaRix.Models.TempFile
{
    public class MultiPageModel
    {
    }
}
