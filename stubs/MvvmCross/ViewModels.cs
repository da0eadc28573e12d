// Stand-in for MvvmCross's view model and application types (the MvvmCross package is not served
// here). Written from the callers in this project.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel : INotifyPropertyChanged
    {
        Task Initialize();
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel : IMvxViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual Task Initialize() => Task.CompletedTask;

        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs; returns whether it did.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            // Raised on the caller's thread; MvvmCross by default raises it on the main thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public abstract class MvxNavigationViewModel : MvxViewModel
    {
        protected IMvxNavigationService NavigationService { get; }

        protected MvxNavigationViewModel(ILoggerFactory logFactory, IMvxNavigationService navigationService)
        {
            // logFactory is ignored here; MvvmCross's view model builds its logger from it.
            NavigationService = navigationService;
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection() { }

        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>
        /// The concrete classes of the application's own assembly.
        /// </summary>
        protected IEnumerable<System.Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart =>
            Mvx.IoCProvider.RegisterSingleton(typeof(IMvxAppStart), () => Mvx.IoCProvider.IoCConstruct<TMvxAppStart>());
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        protected IMvxNavigationService NavigationService { get; }

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            // application is ignored here; MvvmCross's MvxAppStart runs the application's startup
            // before the first navigation.
            NavigationService = navigationService;
        }

        public Task StartAsync(object hint = null) => NavigateToFirstViewModel(hint);

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
