namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// One translated text of a translation reply, with its speech links and the nested
    /// dictionary value (parsed again as result_dict).
    /// </summary>
    public class TransResult
    {
        public string dst { get; set; }

        public string src_tts { get; set; }

        public string dst_tts { get; set; }

        public object dict { get; set; }
    }
}
