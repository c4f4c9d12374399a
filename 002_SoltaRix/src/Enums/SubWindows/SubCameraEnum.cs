namespace SoltaRix.Enums.SubWindows
{
    public enum SubCameraEnum
    {

    }
}
