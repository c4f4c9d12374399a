namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Face cropping of the visitor capture.
    /// </summary>
    public enum FaceDectEnum
    {
        Automatic
    }
}
