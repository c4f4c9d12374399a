namespace SoltaRix.Models
{
    public class TTSLanguageModel
    {
    }
}
