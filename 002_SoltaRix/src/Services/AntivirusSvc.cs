namespace SoltaRix.Services
{
    public class AntivirusSvc
    {
    }
}
