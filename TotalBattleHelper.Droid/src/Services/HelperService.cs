/*
 * Wraps Android platform tasks behind IHelperService: reading the app version and network state,
 * opening the store page, starting an email chooser, clearing the cache and converting dp to
 * pixels. Most members get their Context through CrossCurrentActivity, so they need an activity to
 * be current. Failures are caught and either turned into a default value or logged through the
 * analytics service. That service is resolved from the MvvmCross container at construction.
 */
using System;
using Android.Content;
using System.IO;
using TotalBattleHelper.Core.Services;
using MvvmCross;
using Plugin.CurrentActivity;
using Android.Net;
using Android.App;
using AndroidX.Core.Content;

namespace TotalBattleHelper.Droid.Services
{
    public class HelperService : IHelperService
    {
        private readonly IFirebaseAnalyticsService _analyticsService;

        public HelperService()
        {
            _analyticsService = Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
        }

        public string VersionName
        { 
            get 
            {
                // Any failure, such as having no current activity, yields the fixed fallback 1.0.0
                // instead of an exception.
                try
                {
                    var context = CrossCurrentActivity.Current.Activity;
                    return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
                }
                catch
                {
                    return "1.0.0";
                }
            }
        }

        public bool IsConnected
        {
            get
            {
                try
                {
                    // An exception from the connectivity plugin is reported as offline.
                    return Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
                }
                catch
                {
                    return false;
                }
            }
        }

        public void ShowMarket()
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse($"market://details?id={CrossCurrentActivity.Current.Activity.PackageName}"));
                // NewTask is needed because the intent is started from the application context,
                // not from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // Reached when no installed app handles the market scheme; the same page is then
                // opened in a browser.
                ShowWebsite($"http://play.google.com/store/apps/details?id={CrossCurrentActivity.Current.Activity.PackageName}");
            }
        }

        public void SendMail(string email, string subject)
        {
            var context = CrossCurrentActivity.Current.Activity;
            Intent intent = new Intent(Intent.ActionSend);

            // The message/rfc822 type narrows the chooser to email clients; ExtraEmail takes an
            // array of recipients.
            intent.SetType("message/rfc822");
            intent.PutExtra(Intent.ExtraEmail, new[] { email });
            intent.PutExtra(Intent.ExtraSubject, subject);

            try
            {
                context.StartActivity(Intent.CreateChooser(intent, context.GetString(Resource.String.choose_client)));
            }
            catch (ActivityNotFoundException ex)
            {
                _analyticsService.LogError(ex.Message);
                Android.Widget.Toast.MakeText(context, context.GetString(Resource.String.no_email_client), Android.Widget.ToastLength.Short).Show();
            }
        }

        public bool ClearCache()
        {
            try
            {
                // Deletes the cache directory itself, not only its contents; returns true only if
                // every entry and the directory were removed.
                return DeleteDir(CrossCurrentActivity.Current.Activity.CacheDir);
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
                return false;
            }
        }

        public float GetNativeSize(float size)
        {
            var resources = Application.Context.Resources;
            var metrics = resources.DisplayMetrics;
            // Converts density-independent pixels to physical pixels; for example, 10 at a density
            // of 2.0 gives 20.
            return Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, size, metrics);
        }

        bool DeleteDir(Java.IO.File dir)
        {
            if (dir != null && dir.IsDirectory)
            {
                var children = dir.List();
                // Depth-first: children are deleted first so each directory is empty before its
                // own Delete. The first failure aborts and leaves the remaining siblings in place.
                for (var i = 0; i < children.Length; i++)
                {
                    var success = DeleteDir(new Java.IO.File(dir, children[i]));
                    if (!success)
                    {
                        return false;
                    }
                }

                // The directory is now empty so delete it
                return dir.Delete();
            }

            if (dir != null && dir.IsFile)
            {
                return dir.Delete();
            }

            // Null, or a path that is neither a file nor a directory, counts as a failure.
            return false;
        }

        void ShowWebsite(string url)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                intent.AddFlags(ActivityFlags.NewTask);
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
            }
        }
    }
}
