namespace SoltaRix.Models
{
    /// <summary>
    /// Reply of the picture-book service: the next token and the func value (read again as
    /// RespFuc).
    /// </summary>
    public class TuringPicResp
    {
        public string token { get; set; }

        public object func { get; set; }
    }
}
