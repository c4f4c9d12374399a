namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// A navigation that records video from its start and stop buttons. Nothing calls it through
    /// this interface, so it names no members.
    /// </summary>
    public interface IVideo
    {
    }
}
