// Stand-in for Prism's DelegateCommand (Prism.Commands): an ICommand that runs the given action.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            _executeMethod = executeMethod;
        }

        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        bool ICommand.CanExecute(object parameter) => true;

        void ICommand.Execute(object parameter) => _executeMethod();
    }
}
