using System;
using System.Windows.Input;

namespace Seldevik.Windows.Mvvm
{
    /// <summary>
    /// A command that runs an action; without canExecute it is always enabled. WPF asks again
    /// whether it can run whenever the command manager suggests a requery.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action action;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action action, Func<bool> canExecute = null)
        {
            this.action = action;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        public void Execute(object parameter) => action();
    }

    /// <summary>
    /// A command that runs an action on its parameter; without canExecute it is always enabled.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> action;
        private readonly Predicate<T> canExecute;

        public DelegateCommand(Action<T> action, Predicate<T> canExecute = null)
        {
            this.action = action;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute((T)parameter);

        public void Execute(object parameter) => action((T)parameter);
    }
}
