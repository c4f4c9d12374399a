namespace SoltaRix.Enums
{
    public enum CameraModeEnum
    {

    }
}
