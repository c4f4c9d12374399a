namespace SoltaRix.Models.TempFile
{
    public class VisitorRecogModel
    {
    }
}
