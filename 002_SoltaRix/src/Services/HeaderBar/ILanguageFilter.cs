using System.Collections.Generic;
using SoltaRix.Models;

namespace SoltaRix.Services.HeaderBar
{
    /// <summary>
    /// Lists the languages the user can switch to.
    /// </summary>
    public interface ILanguageFilter
    {
        List<LanguageItemModel> GetLanguageCollection(bool isFilter);
    }
}
