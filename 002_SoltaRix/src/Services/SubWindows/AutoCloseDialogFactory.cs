/*
 * Builds the auto-closing message dialog. It takes the view model from the locator, picks a
 * display mode from how many strings were passed, copies them in, binds the view model to a new
 * window and makes the main window its owner.
 */
using SoltaRix.Enums.SubWindows;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows.CustomMessage;
using System.Windows;



namespace SoltaRix.Services.SubWindows
{
    public class AutoCloseDialogFactory : IAutoCloseDialogFactory
    {
        public Window CreateAutoCloseWindow(params string[] args)
        {
            AutoClosedDialog win = new AutoClosedDialog();
            var vm = ViewModelLocator.GetInstance().AutoCloseViewModel;
            // One string is info text only, two are type and title, and three are type, title and
            // info. Any other count leaves the mode and DataContext unset, and fields a branch
            // skips keep their earlier values.
            if(args.Length==1)
            {
                vm.AutoCloseType = AutoCloseEnum.OnlyInfo;
                vm.WarnInfo = args[0];
                
                win.DataContext = vm;
                
            }else if(args.Length==2)
            {
                vm.AutoCloseType = AutoCloseEnum.OnlyWarn;
                vm.WarnType = args[0];
                vm.WarnTitle = args[1];
                win.DataContext = vm;
            }
            else if(args.Length == 3)
            {
                vm.AutoCloseType = AutoCloseEnum.WarnInfo;
                vm.WarnType = args[0];
                vm.WarnTitle = args[1];
                vm.WarnInfo = args[2];
                win.DataContext = vm;
            }            
            win.Owner = Application.Current.MainWindow as Window;
            return win;
        }
    }
}
