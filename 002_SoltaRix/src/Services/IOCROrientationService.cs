namespace SoltaRix.Services
{
    /// <summary>
    /// Turns a captured page so its text stands upright.
    /// </summary>
    public interface IOCROrientationService
    {
        void DetectOrientation(string srcPath, string dstPath, string language, bool isOrientationInExport);
    }
}
