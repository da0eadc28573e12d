/*
 * Base for MvvmCross fragments that inflate a bound layout chosen by each subclass through
 * FragmentId, bind CheeseBind fields to it, and log view creation and destruction through the view
 * model. Helpers tune recycler views, tint menu icons across Android versions and fetch
 * translations. The logging and translation steps cast ViewModel to BaseViewModel. The generic
 * subclass only adds a typed ViewModel.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using CheeseBind;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.Droid.Views
{
    public abstract class BaseFragment : MvxFragment
    {
        protected abstract int FragmentId { get; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            (ViewModel as BaseViewModel).LogEvent("OnCreateView");
            // With a null parent the view is returned unattached; Cheeseknife.Bind then fills the
            // subclass's bound fields from it.
            var view = this.BindingInflate(FragmentId, null);
            Cheeseknife.Bind(this, view);

            return view;
        }

        public override void OnDestroyView()
        {
            (ViewModel as BaseViewModel).LogEvent("OnDestroyView");
            base.OnDestroyView();
            // Reset clears the bound view references after the view is destroyed, so the fragment
            // holds no views from the old layout.
            Cheeseknife.Reset(this);
        }

        protected void OptimizeRecyclerView(AndroidX.RecyclerView.Widget.RecyclerView recyclerView)
        {
            recyclerView.HasFixedSize = true;
            // Fixed size lets the recycler skip relayout when item contents change; up to 20
            // off-screen item views are cached for reuse.
            recyclerView.SetItemViewCacheSize(20);
        }

        protected void UpdateMenuItemColor(IMenuItem menuItem, Color color)
        {
            // BlendModeColorFilter exists only from API 29 (Q), so older versions use the
            // PorterDuff overload with the same SrcAtop mode.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                menuItem?.Icon.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
            }
            else
            {
                menuItem?.Icon.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
        }


        protected string GetTranslation(LanguageKey languageKey)
        {
            return (ViewModel as BaseViewModel).GetTranslation(languageKey);
        }
    }

    public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            // The cast throws InvalidCastException if the base view model is not TViewModel; a
            // null view model passes through as null.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
