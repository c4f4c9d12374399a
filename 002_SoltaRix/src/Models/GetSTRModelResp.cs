namespace SoltaRix.Models
{
    public class GetSTRModelResp
    {
    }
}
