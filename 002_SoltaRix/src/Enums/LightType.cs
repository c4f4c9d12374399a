namespace SoltaRix.Enums
{
    /// <summary>
    /// Kind of the top lamp control. The code names no member yet.
    /// </summary>
    public enum LightType
    {
    }
}
