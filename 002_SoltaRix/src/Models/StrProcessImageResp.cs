/*
 * Plain data holder: type, text, image, integer errMsg and an untyped result.
 */
namespace SoltaRix.Models
{
    public class StrProcessImageResp
    {
        public string type { get; set; }

        public string str { get; set; }

        public string image { get; set; }

        public int errMsg { get; set; }

        public object result { get; set; }
    }
}
