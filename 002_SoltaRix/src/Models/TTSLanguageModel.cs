namespace SoltaRix.Models
{
    /// <summary>
    /// An installed speech voice.
    /// </summary>
    public class TTSLanguageModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Descrpation { get; set; }
    }
}
