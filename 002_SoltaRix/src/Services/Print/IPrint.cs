namespace SoltaRix.Services.Print
{
    public interface IPrint
    {
    }
}
