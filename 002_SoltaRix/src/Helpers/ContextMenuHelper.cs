using LanleVel.Log;
using SoltaRix.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Builds the option lists of the navigation menus from the software configuration.
    /// </summary>
    public static class ContextMenuHelper
    {
        /// <summary>
        /// One option a member named in memberList ("None,Automatic,Custom"), in that order. Each
        /// option gets the member in its TEnum property and the language key
        /// "Key_&lt;enum name without Enum&gt;_&lt;member&gt;" (Key_Cropping_Automatic) with its text.
        /// Names TEnum does not have are left out.
        /// </summary>
        public static ObservableCollection<TModel> GetContextMenuCollection<TModel, TEnum>(string memberList)
            where TModel : BaseOptionModel, new()
            where TEnum : struct
        {
            ObservableCollection<TModel> models = new ObservableCollection<TModel>();
            if (string.IsNullOrWhiteSpace(memberList))
                return models;
            // Every option model has one property of its enum type.
            PropertyInfo enumProperty = typeof(TModel).GetProperties().First(p => p.PropertyType == typeof(TEnum));
            string enumName = typeof(TEnum).Name;
            if (enumName.EndsWith("Enum", StringComparison.Ordinal))
                enumName = enumName.Substring(0, enumName.Length - "Enum".Length);
            foreach (string item in memberList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                TEnum value;
                string name = item.Trim();
                if (!Enum.TryParse(name, out value) || !Enum.IsDefined(typeof(TEnum), value))
                {
                    LogHelper.LogError("Unknown " + typeof(TEnum).Name + " member in the configuration: " + name);
                    continue;
                }
                TModel model = new TModel();
                enumProperty.SetValue(model, value, null);
                model.DisplayKey = "Key_" + enumName + "_" + value;
                model.DisplayName = LanguageSetHelper.GetLanguage(model.DisplayKey);
                models.Add(model);
            }
            return models;
        }
    }
}
