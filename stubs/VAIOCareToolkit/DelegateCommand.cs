// Stand-in for the VAIO Care toolkit's DelegateCommand: an ICommand that runs an Action.
using System;
using System.Windows.Input;

namespace VAIOCareToolkit.BaseClasses
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
