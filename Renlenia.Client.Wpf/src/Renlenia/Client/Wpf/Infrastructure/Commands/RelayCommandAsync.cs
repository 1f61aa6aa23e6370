using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Renlenia.Client.Wpf.Infrastructure.Commands
{
    /// <summary>
    /// A command that runs an asynchronous action each time it is executed.
    /// </summary>
    public class RelayCommandAsync : ICommand
    {
        private readonly Func<Task> _execute;

        public RelayCommandAsync(Func<Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Requery is left to WPF's CommandManager. CanExecute is always true, so executions can
        /// overlap.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// async void: the caller gets no task, and an exception from the action surfaces on the
        /// captured synchronization context.
        /// </summary>
        public async void Execute(object parameter)
        {
            await _execute();
        }
    }
}
