namespace SoltaRix.ViewModels
{
    public class BookAnimatedTutorialDialog
    {
    }
}
