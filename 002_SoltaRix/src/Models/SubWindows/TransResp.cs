using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// Reply of the translation service; only the first entry of trans_result is read.
    /// </summary>
    public class TransResp
    {
        public List<TransResult> trans_result { get; set; }
    }
}
