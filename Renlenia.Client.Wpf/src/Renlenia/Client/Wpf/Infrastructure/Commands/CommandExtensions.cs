using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Renlenia.Client.Wpf.Infrastructure.Commands
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Limit the execution of a command to every N TimeSpan
        /// </summary>
        /// <param name="dueTime">The frequency to check</param>
        /// <returns>A command whose execution is capped to every N TimeSpan</returns>
        public static ICommand Throttle(this ICommand @this, TimeSpan dueTime)
        {
            return new ThrottledCommand(@this, dueTime);
        }

        /// <summary>
        /// This runs only when CanExecute returns true. A null command does nothing.
        /// </summary>
        public static void Invoke<T>(this T @this, object parameter = null) where T : ICommand
        {
            if (@this?.CanExecute(parameter) == true)
            {
                @this.Execute(parameter);
            }
        }

        /// <summary>
        /// Calls that arrive while a run is pending are folded into that run, and only the latest
        /// parameter is used.
        /// </summary>
        private class ThrottledCommand : ICommand
        {
            private readonly ICommand _command;
            private readonly TimeSpan _dueTime;
            private volatile bool _isExecuting;
            private volatile object _parameter;

            private DateTime _lastRun = DateTime.MinValue;

            public ThrottledCommand(ICommand command, TimeSpan dueTime)
            {
                _command = command;
                _dueTime = dueTime;
            }

            public async void Execute(object parameter)
            {
                await ExecuteAsync(parameter);
            }

            public bool CanExecute(object parameter)
            {
                return _command.CanExecute(parameter);
            }

            public event EventHandler CanExecuteChanged
            {
                // Handlers are registered on the wrapped command, so its CanExecute changes reach
                // them directly.
                add => _command.CanExecuteChanged += value;
                remove => _command.CanExecuteChanged -= value;
            }

            private async Task ExecuteAsync(object parameter)
            {
                // The parameter is stored before the busy check, so a call arriving during the
                // delay replaces the parameter the pending run will use.
                _parameter = parameter;
                if (_isExecuting)
                    return;

                _isExecuting = true;
                // Starting from MinValue makes the first call run at once. With dueTime 500 ms and
                // a last run 200 ms ago, the call waits 300 ms.
                var delta = DateTime.Now - _lastRun;
                if (_dueTime > delta)
                    await Task.Delay(_dueTime - delta);

                // The timestamp is taken before Execute, so the interval counts from the start of
                // a run.
                _lastRun = DateTime.Now;
                _command.Execute(_parameter);
                _isExecuting = false;
            }
        }
    }
}
