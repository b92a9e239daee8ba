// Stand-in for Prism.Commands (Prism.Core), which NuGet does not serve here: only the members the program calls.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>A command that runs the given action.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public void Execute() => executeMethod();

        bool ICommand.CanExecute(object parameter) => true;

        void ICommand.Execute(object parameter) => Execute();
    }
}
