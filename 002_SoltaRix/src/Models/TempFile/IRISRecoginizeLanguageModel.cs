namespace SoltaRix.Models.TempFile
{
    public class IRISRecoginizeLanguageModel
    {
    }
}
