namespace SoltaRix.Models
{
    /// <summary>
    /// The func part of a picture-book reply: the recognised cover or inner page.
    /// </summary>
    public class RespFuc
    {
        public TuringTitleData titleData { get; set; }

        public TuringInnerData innerData { get; set; }
    }
}
