// Stand-in for Prism's DelegateCommand (Prism.Core, not served): a plain ICommand that runs an action.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : base(parameter => executeMethod())
        {
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Always true in this stub, unlike Prism, whose DelegateCommand can take a canExecute
            // delegate.
            return true;
        }

        public void Execute(object parameter)
        {
            _executeMethod(parameter is T ? (T)parameter : default(T));
        }
    }
}
