namespace SoltaRix.Enums
{
    public enum SubCameraMode
    {
        HaveSubCameraPhoto
    }
}
