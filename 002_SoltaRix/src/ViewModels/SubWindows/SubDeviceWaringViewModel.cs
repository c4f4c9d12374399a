using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// The warning window shown when the chosen second camera cannot be opened (another program
    /// may hold it); it is the shared confirmation window with its own text.
    /// </summary>
    public class SubDeviceWaringViewModel : ClearWaringViewModel
    {
        #region method

        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
            WaringContent = LanguageHelper.CurrentPackage["Key_SubDeviceWaring_Content"];
        }

        #endregion
    }
}
