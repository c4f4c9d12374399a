namespace SoltaRix.Helpers
{
    public class UpdateService
    {
    }
}
