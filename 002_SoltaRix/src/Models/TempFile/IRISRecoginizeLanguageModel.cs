namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A language of the OCR engine: its key and the name the engine takes.
    /// </summary>
    public class IRISRecoginizeLanguageModel
    {
        public string Key { get; set; }

        public string Name { get; set; }
    }
}
