namespace SoltaRix.Services
{
    public class CheckUpdateSvc
    {
    }
}
