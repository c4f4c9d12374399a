namespace SoltaRix.Enums
{
    /// <summary>
    /// Word selection types of the translator. The code names no member yet.
    /// </summary>
    public enum SelectWordEnum
    {
    }
}
