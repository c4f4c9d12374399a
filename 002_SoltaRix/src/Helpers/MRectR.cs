namespace SoltaRix.Helpers
{
    public class MRectR
    {
    }
}
