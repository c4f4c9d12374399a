namespace SoltaRix.Enums
{
    /// <summary>
    /// Sub camera use of a navigation.
    /// </summary>
    public enum SubCameraMode
    {
        HaveSubCameraPhoto
    }
}
