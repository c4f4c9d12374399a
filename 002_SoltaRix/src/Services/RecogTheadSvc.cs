namespace SoltaRix.Services
{
    public class RecogTheadSvc
    {
    }
}
