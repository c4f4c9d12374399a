namespace SoltaRix.Models
{
    public class GetAdvertResp
    {
    }
}
