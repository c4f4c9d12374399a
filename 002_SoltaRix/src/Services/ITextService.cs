namespace SoltaRix.Services
{
    /// <summary>
    /// Creates a .txt list and appends lines to it.
    /// </summary>
    public interface ITextService
    {
        bool TextIsExist(string path);
        bool CreateText(string path);
        bool AppendText(string path, string content);
    }
}
