// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): a command that calls a method
// with its parameter; WPF's CommandManager asks it again whether it can run.
using System;
using System.Windows.Input;

namespace LanleVel.MVVM.Framework
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            return parameter is T value ? value : default(T);
        }
    }
}
