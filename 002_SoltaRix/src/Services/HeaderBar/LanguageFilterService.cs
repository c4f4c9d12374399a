using System.Collections.Generic;
using System.Linq;
using SoltaRix.Models;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services.HeaderBar
{
    /// <summary>
    /// Builds the language menu from the language packages read by LanguageHelper.ReadCache.
    /// </summary>
    public class LanguageFilterService : ILanguageFilter
    {
        /// <summary>
        /// One item per package, with its key and display name. With isFilter set, packages that
        /// have no display name or no texts are left out.
        /// </summary>
        public List<LanguageItemModel> GetLanguageCollection(bool isFilter)
        {
            List<LanguageModel> models;
            lock (LanguageHelper.languages)
            {
                models = LanguageHelper.languages.Values.ToList();
            }
            List<LanguageItemModel> collection = new List<LanguageItemModel>();
            foreach (LanguageModel model in models)
            {
                if (isFilter && (string.IsNullOrEmpty(model.Name) || model.Package.Count == 0))
                    continue;
                collection.Add(new LanguageItemModel { Key = model.Key, Name = model.Name });
            }
            return collection;
        }
    }
}
