using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The keyboard shortcuts page of the settings: each shortcut and its key combination, taken
    /// by pressing the keys in its box.
    /// </summary>
    public class CustomHotKeyViewModel : BaseViewModel
    {
        #region Fields

        private ObservableCollection<CustomHotKeyModel> customHotKeyModels = new ObservableCollection<CustomHotKeyModel>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// The shortcuts listed.
        /// </summary>
        public ObservableCollection<CustomHotKeyModel> CustomHotKeyModels
        {
            get { return customHotKeyModels; }
            set
            {
                customHotKeyModels = value;
                RaisePropertyChanged("CustomHotKeyModels");
            }
        }

        public ICommand KeyDownCommand { get; set; }

        public ICommand ClearCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> item in LastSettingHelper.LastSettingsCustomKeyDic)
            {
                string value;
                CustomHotKeyModels.Add(new CustomHotKeyModel
                {
                    Name = item.Key,
                    ActionKey = item.Value.TryGetValue("CustomHot_Key", out value) ? value : string.Empty,
                    CustomKeyBordValueForBinding = item.Value.TryGetValue("CustomHot_KeyBoard", out value) ? value : string.Empty
                });
            }
        }

        protected override void InitializedCommand()
        {
            KeyDownCommand = new DelegateCommand<EventCommandParameter>(KeyDown);
            ClearCommand = new DelegateCommand<EventCommandParameter>(Clear);
        }

        protected override void RegisterLanguageHandle()
        {
            foreach (CustomHotKeyModel model in CustomHotKeyModels)
                model.DisplayName = LanguageSetHelper.GetLanguage(model.ActionKey);
        }

        /// <summary>
        /// The keys pressed in a shortcut's box become its combination, unless another shortcut
        /// has it already; modifier keys alone are waited out.
        /// </summary>
        private void KeyDown(EventCommandParameter parameter)
        {
            var e = parameter.EventArgs as KeyEventArgs;
            var model = parameter.Parameter as CustomHotKeyModel;
            if (e == null || model == null)
                return;
            e.Handled = true;
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftAlt || key == Key.RightAlt
                || key == Key.LeftShift || key == Key.RightShift)
                return;
            string combination = CustomHotKeyViewModelService.GetCurrentKeyStr(key.ToString());
            if (!CustomHotKeyViewModelService.IsHoKeyLegal(combination))
            {
                LogHelper.LogInfo("Hot key already used:" + combination);
                return;
            }
            model.CustomKeyBordValueForBinding = combination;
            Save(model);
        }

        /// <summary>
        /// Removes the combination of a shortcut.
        /// </summary>
        private void Clear(EventCommandParameter parameter)
        {
            var model = parameter.Parameter as CustomHotKeyModel;
            if (model == null)
                return;
            model.CustomKeyBordValueForBinding = string.Empty;
            Save(model);
        }

        /// <summary>
        /// Keeps every combination in the saved shortcuts.
        /// </summary>
        public void WriteLastSetting()
        {
            foreach (CustomHotKeyModel model in CustomHotKeyModels.ToList())
                Save(model);
        }

        private static void Save(CustomHotKeyModel model)
        {
            Dictionary<string, string> values;
            if (LastSettingHelper.LastSettingsCustomKeyDic.TryGetValue(model.Name, out values))
                values["CustomHot_KeyBoard"] = model.CustomKeyBordValueForBinding;
        }

        #endregion Methods
    }
}
