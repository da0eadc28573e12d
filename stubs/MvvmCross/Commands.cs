// Stand-in for MvvmCross's commands (the MvvmCross package is not served here). Written from the
// callers in this project.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;

        /// <summary>
        /// Handlers are dropped, so CanExecuteChanged never fires here; MvvmCross's MvxCommand
        /// raises it through RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute() => _execute();

        public void Execute(object parameter) => _execute();
    }

    /// <summary>
    /// Execute starts the work and returns at once; ExecuteAsync returns the running task.
    /// </summary>
    public abstract class MvxAsyncCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <summary>
        /// Always true here, even while a run is going; MvvmCross's async commands by default
        /// answer false while running.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _ = ExecuteAsync(parameter);

        public Task ExecuteAsync(object parameter = null) => ExecuteCore(parameter);

        protected abstract Task ExecuteCore(object parameter);
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _execute;

        public MvxAsyncCommand(Func<Task> execute) : this(token => execute())
        {
        }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute)
        {
            _execute = execute;
        }

        public void Execute() => Execute(null);

        protected override Task ExecuteCore(object parameter) => _execute(CancellationToken.None);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;

        public MvxAsyncCommand(Func<T, Task> execute)
        {
            _execute = execute;
        }

        public Task ExecuteAsync(T parameter) => _execute(parameter);

        protected override Task ExecuteCore(object parameter) => _execute((T)parameter);
    }
}
