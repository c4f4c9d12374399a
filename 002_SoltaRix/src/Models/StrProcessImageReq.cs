/*
 * Holds a model string, an integer type and a stream to send.
 */
namespace SoltaRix.Models
{
    public class StrProcessImageReq
    {
        public string model { get; set; }

        public int type { get; set; }

        public System.IO.Stream file { get; set; }

    }

}
