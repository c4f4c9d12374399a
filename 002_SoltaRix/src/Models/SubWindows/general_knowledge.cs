namespace SoltaRix.Models.SubWindows
{
    public class general_knowledge
    {
    }
}
