/*
 * Shows and hides a single modal progress dialog made of a spinner and a line of text, and
 * forwards the dialog's cancel to CancelEvent. Show builds the views on the calling thread, then
 * creates and shows the dialog inside RunOnUiThread and keeps it in the dialog field. Hide
 * dismisses whatever that field holds, so only the most recently shown dialog can be closed.
 * Errors are logged instead of thrown.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using MvvmCross;
using Plugin.CurrentActivity;
using System;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Droid.Services
{
    public class LoaderService : ILoaderService
    {
        private readonly IFirebaseAnalyticsService _analyticsService;
        /// <summary>
        /// Replaced on every Show call; a dialog from an earlier Show that was never hidden can no
        /// longer be reached from here.
        /// </summary>
        AlertDialog dialog;
        public EventHandler CancelEvent { get; set; }
        public LoaderService()
        {
            _analyticsService = Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
        }

        public void Show(string text, bool isCancellable = false)
        {
            try
            {
                var context = CrossCurrentActivity.Current.Activity;

                // SetPadding takes raw pixels, so this is 30 px on every side whatever the screen
                // density.
                int padding = 30;

                LinearLayout layout = new LinearLayout(context);
                layout.Orientation = Orientation.Horizontal;
                layout.SetPadding(padding, padding, padding, padding);
                layout.SetGravity(GravityFlags.Left);
                layout.SetBackgroundColor(Android.Graphics.Color.White);
                // The same params object is shared by the layout and the progress bar.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParams.Gravity = GravityFlags.Center;
                layout.LayoutParameters = layoutParams;

                ProgressBar mProgressBar = new ProgressBar(context);
                mProgressBar.Indeterminate = true;
                mProgressBar.SetPadding(padding, padding, padding, padding);
                mProgressBar.LayoutParameters = layoutParams;
                // BlendModeColorFilter exists only from Android 10 (Q); older versions use the
                // PorterDuff overload for the same SrcAtop tint.
                if(Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                {
                    mProgressBar.IndeterminateDrawable.SetColorFilter(new BlendModeColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.primary_dark)), BlendMode.SrcAtop));
                }
                else
                {
                    mProgressBar.IndeterminateDrawable.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.primary_dark)), PorterDuff.Mode.SrcAtop);
                }

                LinearLayout.LayoutParams paramstextView = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                paramstextView.Gravity = GravityFlags.Center;
                TextView tvText = new TextView(context)
                {
                    Text = text
                };
                tvText.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.text_selected)));
                // The TextSize property is in scaled pixels, so it follows the user's font size
                // setting.
                tvText.TextSize = 15;
                tvText.LayoutParameters = paramstextView;

                layout.AddView(mProgressBar);
                layout.AddView(tvText);

                context.RunOnUiThread(() =>
                {
                    AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(context);
                    // When isCancellable is false, back presses and outside taps do not cancel the
                    // dialog, so CancelEvent cannot fire.
                    dialogBuilder.SetCancelable(isCancellable);
                    dialogBuilder.SetView(layout);
                    dialog = dialogBuilder.Create();
                    dialog.Show();
                    dialog.CancelEvent += Dialog_CancelEvent;
                    
                    if(dialog.Window !=null)
                    {
                        WindowManagerLayoutParams lp = new WindowManagerLayoutParams();
                        // Attributes are copied first so that only width and height change, which
                        // makes the dialog wrap its content instead of taking the default dialog
                        // width.
                        lp.CopyFrom(dialog.Window.Attributes);
                        lp.Width = WindowManagerLayoutParams.WrapContent;
                        lp.Height = WindowManagerLayoutParams.WrapContent;
                        dialog.Window.Attributes = lp;
                    }
                });
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
            }
        }

        public void Hide()
        {
            try
            {
                // Checked on the UI thread, after a dialog that Show posted there has been created.
                // Skipped when nothing is showing, so a second Hide call does nothing.
                var context = CrossCurrentActivity.Current.Activity;
                context.RunOnUiThread(() =>
                {
                    if (dialog != null && dialog.IsShowing)
                    {
                        dialog.Dismiss();
                    }
                });
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
            }
        }

        private void Dialog_CancelEvent(object sender, EventArgs e)
        {
            try
            {
                // Raised with a null sender; any exception from subscribers is swallowed so a
                // failing handler cannot break the cancel.
                CancelEvent?.Invoke(null, EventArgs.Empty);
            }
            catch
            {
            }
        }
    }
}
