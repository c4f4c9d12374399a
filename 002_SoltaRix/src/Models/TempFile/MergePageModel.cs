namespace SoltaRix.Models.TempFile
{
    public class MergePageModel
    {
    }
}
