namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// The dictionary sections of a word; each is kept as a JSON value and parsed again into
    /// zdict, edict, simple_means or general_knowledge.
    /// </summary>
    public class WordResult
    {
        public object zdict { get; set; }

        public object edict { get; set; }

        public object simple_means { get; set; }

        public object general_knowledge { get; set; }
    }
}
