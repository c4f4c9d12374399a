using SoltaRix.Enums;

namespace SoltaRix.Services
{
    /// <summary>
    /// Gives the file extension (without the dot) of an output format.
    /// </summary>
    public interface IFileExtension
    {
        string GetExtensionNameFromType(OutputFormatEnum outputFormat, bool isImage = false);
    }
}
