// Stand-in for Prism 5's Microsoft.Practices.Prism.Commands: DelegateCommand and DelegateCommand<T>.
using System;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// An ICommand that calls delegates; CanExecuteChanged is raised by RaiseCanExecuteChanged, on the
    /// dispatcher of the thread that created the command when it has one.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Dispatcher dispatcher;

        protected DelegateCommandBase()
        {
            this.dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
        }

        /// <summary>
        /// Handlers are held by strong references here, so any subscriber stays reachable from the
        /// command; Prism 5 keeps CanExecuteChanged handlers as weak references.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = this.CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (this.dispatcher != null && !this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(handler, this, EventArgs.Empty);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
            return this.CanExecuteCore(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            this.ExecuteCore(parameter);
        }

        protected abstract bool CanExecuteCore(object parameter);

        protected abstract void ExecuteCore(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(executeMethod == null ? nameof(executeMethod) : nameof(canExecuteMethod));
            }
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public void Execute()
        {
            this.executeMethod();
        }

        public bool CanExecute()
        {
            return this.canExecuteMethod();
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return this.CanExecute();
        }

        protected override void ExecuteCore(object parameter)
        {
            this.Execute();
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        /// <summary>
        /// Any T is accepted here; Prism 5's DelegateCommand&lt;T&gt; throws InvalidCastException
        /// at construction when T is a value type that is not Nullable, so there a null parameter
        /// cannot meet the (T) cast.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(executeMethod == null ? nameof(executeMethod) : nameof(canExecuteMethod));
            }
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public void Execute(T parameter)
        {
            this.executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return this.canExecuteMethod(parameter);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return this.CanExecute((T)parameter);
        }

        protected override void ExecuteCore(object parameter)
        {
            this.Execute((T)parameter);
        }
    }
}
