namespace SoltaRix.Enums.NavigationBar
{
    public enum FaceDectEnum
    {
        Automatic
    }
}
