namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A page of a merge scan (such as the two sides of an ID card).
    /// </summary>
    public class MergePageModel : BasePageModel
    {
    }
}
