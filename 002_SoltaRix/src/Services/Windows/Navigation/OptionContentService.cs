/*
 * Extends a list of cropping choices with a desktop automatic-cropping option when the software
 * configuration turns it on. The new option goes directly after the multi-object option, or after
 * the automatic option when no multi option exists; if neither is in the list, nothing is added.
 * The private builders create the single- and multi-desktop options for appending at the end of a
 * list.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.Navigation;
using System.Collections.ObjectModel;
using System.Linq;

namespace SoltaRix.Services.Windows.Navigation
{
    public class OptionContentService: IOptionContent
    {
        /// <summary>
        /// Acts only when IsOpenAutomaticDestop equals 1. Each call inserts another option, so
        /// calling it twice on one list yields two desktop entries.
        /// </summary>
        public void GetAutomaticDesktopCroppingByConfig(ObservableCollection<CroppingOptionModel> obc)
        {
            if (App.SoftwareModel.IsOpenAutomaticDestop != 1) return;
            var automaticMulti = obc.FirstOrDefault(x => x.CroppingMode == CroppingEnum.Multi);
            if (automaticMulti != null)
            {
                InsertDesktopCroppingList(obc, automaticMulti);
            }
            else
            {
                var automaticNon = obc.FirstOrDefault(x => x.CroppingMode == CroppingEnum.Automatic);
                if (automaticNon != null)
                {
                    InsertDesktopCroppingList(obc, automaticNon);
                }
            }
        }


        private void InsertDesktopCroppingList(ObservableCollection<CroppingOptionModel> obc, CroppingOptionModel insertModel)
        {
            var screenModel = new CroppingOptionModel
            {
                CroppingMode = CroppingEnum.AutomaticDesktop,
                DisplayKey = "Key_Cropping_AutomaticDesktop",
            };
            // Inserting at the anchor's index plus one places the new option right after it: an
            // anchor at index 2 puts the desktop option at index 3 and shifts later items down.
            obc.Insert(obc.IndexOf(insertModel) + 1, screenModel);
        }

        /// <summary>
        /// Appends the multi-desktop option first and then the single-desktop option, so they end
        /// the list in that order.
        /// </summary>
        private void AddDesktopCroppingList(ObservableCollection<CroppingOptionModel> obc)
        {
            var screenModel = CreateAutomaticDesktop();
            var multiScreenModel = CreateAutomaticMultiDesktop();
            obc.Add(multiScreenModel);
            obc.Add(screenModel);
        }

        /// <summary>
        /// 创建桌面自动裁切类型
        /// </summary>
        /// <returns></returns>
        private CroppingOptionModel CreateAutomaticDesktop()
        {
            return new CroppingOptionModel
            {
                CroppingMode = CroppingEnum.AutomaticDesktop,
                DisplayKey = "Key_Cropping_AutomaticDesktop",
            };
        }

        /// <summary>
        /// 创建桌面自动裁切类型
        /// </summary>
        /// <returns></returns>
        private CroppingOptionModel CreateAutomaticMultiDesktop()
        {
            return new CroppingOptionModel
            {
                CroppingMode = CroppingEnum.AutomaticMultiDesktop,
                DisplayKey = "Key_Cropping_AutomaticDesktopMultiple",
            };
        }
    }
}
