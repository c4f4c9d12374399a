namespace SoltaRix.Enums
{
    public enum LightType
    {

    }
}
