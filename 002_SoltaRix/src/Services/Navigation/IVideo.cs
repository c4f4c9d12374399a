using SoltaRix.Enums;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// A navigation that records video from its start and stop buttons.
    /// </summary>
    public interface IVideo
    {
        void Start(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter);
        void Stop();
    }
}
