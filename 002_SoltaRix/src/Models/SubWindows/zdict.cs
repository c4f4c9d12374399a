namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// Chinese dictionary section.
    /// </summary>
    public class zdict
    {
        public ZDictDetail detail { get; set; }
    }
}
