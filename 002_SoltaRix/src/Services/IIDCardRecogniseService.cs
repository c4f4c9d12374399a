using System.Collections.Generic;
using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services
{
    /// <summary>
    /// Reads ID cards and appends the recognised fields to a list file.
    /// </summary>
    public interface IIDCardRecogniseService
    {
        ObservableCollection<IDCardTypeOptionModel> GetIDCardTemplates();
        void InitRecognise();
        Dictionary<string, string> Recognise(int IDTemplateIndex, string imagePath);
        bool AppendData(string filePath, string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection, bool isCreateTxtLine = true);
    }
}
