// Stand-in for MvvmCross's navigation service and view presenter (the MvvmCross package is not
// served here). Written from the callers in this project: a view model is created, prepared with
// its parameter, initialized, handed to the presenter, and DidNavigate is raised.
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation.EventArguments
{
    public interface IMvxNavigateEventArgs
    {
        IMvxViewModel ViewModel { get; }
    }

    public class MvxNavigateEventArgs : EventArgs, IMvxNavigateEventArgs
    {
        public IMvxViewModel ViewModel { get; }

        public MvxNavigateEventArgs(IMvxViewModel viewModel)
        {
            ViewModel = viewModel;
        }
    }
}

namespace MvvmCross.Presenters
{
    /// <summary>
    /// Shows and closes the views of view models; the platform supplies it.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(IMvxViewModel viewModel);
        Task<bool> Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        event EventHandler<IMvxNavigateEventArgs> DidNavigate;

        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewPresenter _presenter;

        public event EventHandler<IMvxNavigateEventArgs> DidNavigate;

        public MvxNavigationService(IMvxViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel =>
            Show((IMvxViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel)));

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare(param);
            return Show(viewModel);
        }

        public Task<bool> Close(IMvxViewModel viewModel) => _presenter.Close(viewModel);

        private async Task<bool> Show(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            var shown = await _presenter.Show(viewModel);
            DidNavigate?.Invoke(this, new MvxNavigateEventArgs(viewModel));
            return shown;
        }
    }
}
