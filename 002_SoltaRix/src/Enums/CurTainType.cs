namespace SoltaRix.Enums
{
    /// <summary>
    /// Kind of the visualizer curtain. The code names no member yet.
    /// </summary>
    public enum CurTainType
    {
    }
}
