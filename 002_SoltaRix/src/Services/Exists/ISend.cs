namespace SoltaRix.Services.Exists
{
    /// <summary>
    /// A navigation that sends a list of captured files. Nothing calls it through this
    /// interface, so it names no members.
    /// </summary>
    public interface ISend
    {
    }
}
