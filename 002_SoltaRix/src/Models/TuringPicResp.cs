namespace SoltaRix.Models
{
    public class TuringPicResp
    {
    }
}
