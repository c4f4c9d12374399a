using System.Collections.Generic;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// A navigation that drops deleted temp images from its list waiting for processing.
    /// </summary>
    public interface IDeleteImageFromWaitProcessList
    {
        void DeleteImage(List<string> pathList);
    }
}
