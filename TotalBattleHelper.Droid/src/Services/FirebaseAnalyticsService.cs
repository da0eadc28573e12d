/*
 * Sends analytics events and error reports to Firebase. Both shorter LogEvent overloads funnel
 * into the dictionary version. That version fetches the analytics instance from the current
 * application context on each call and copies every pair into a Bundle as strings. A null
 * dictionary logs the event with no parameters.
 */
using Android.OS;
using Firebase.Analytics;
using MvvmCross.ViewModels;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Droid.Services
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {

        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);

            if (parameters == null)
            {
                firebaseAnalytics.LogEvent(eventId, null);
            }
            else
            {
                Bundle bundle = new Bundle();
                foreach (KeyValuePair<string, string> keyValuePair in parameters)
                {
                    bundle.PutString(keyValuePair.Key, keyValuePair.Value);
                }
                firebaseAnalytics.LogEvent(eventId, bundle);
            }
        }

        public void LogError(string message)
        {
            // Any exception from Crashlytics is swallowed, so LogError never throws back into the
            // catch blocks that call it.
            try
            {
                Firebase.Crashlytics.FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(message));
            }
            catch
            {
            }
        }
    }
}
