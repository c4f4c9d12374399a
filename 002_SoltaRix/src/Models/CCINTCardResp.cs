namespace SoltaRix.Models
{
    public class CCINTCardResp
    {
    }
}
