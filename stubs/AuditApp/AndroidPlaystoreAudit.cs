// Stand-in for the AuditApp rating prompt, which the NuGet served here does not have. Written from
// its caller (MainActivity): after some launches it asks the user to rate the app in the store,
// with the texts set by the caller; the answer is kept in the app's preferences.
using Android.App;
using Android.Content;

namespace AuditApp.Android
{
    public class AndroidPlaystoreAudit
    {
        private const string PREFERENCES = "AuditApp";
        private const string LAUNCHES = "launches";
        private const string DONT_REMIND = "dont_remind";
        private const int LAUNCHES_BEFORE_PROMPT = 5;

        public static AndroidPlaystoreAudit Instance { get; } = new AndroidPlaystoreAudit();

        public string PromptTitle { get; set; }
        public string ReviewAppStoreButtonText { get; set; }
        public string RemindLaterButtonText { get; set; }
        public string DontRemindButtonText { get; set; }

        /// <summary>
        /// Counts this launch and shows the prompt once enough launches have passed.
        /// </summary>
        public void Run(Activity activity)
        {
            var preferences = activity.GetSharedPreferences(PREFERENCES, FileCreationMode.Private);
            var launches = preferences.GetInt(LAUNCHES, 0) + 1;
            preferences.Edit().PutInt(LAUNCHES, launches).Apply();
            if (preferences.GetBoolean(DONT_REMIND, false) || launches < LAUNCHES_BEFORE_PROMPT)
            {
                return;
            }

            new AlertDialog.Builder(activity)
                .SetTitle(PromptTitle)
                .SetPositiveButton(ReviewAppStoreButtonText, (s, e) =>
                {
                    preferences.Edit().PutBoolean(DONT_REMIND, true).Apply();
                    var uri = global::Android.Net.Uri.Parse("market://details?id=" + activity.PackageName);
                    activity.StartActivity(new Intent(Intent.ActionView, uri));
                })
                .SetNeutralButton(RemindLaterButtonText, (s, e) => preferences.Edit().PutInt(LAUNCHES, 0).Apply())
                .SetNegativeButton(DontRemindButtonText, (s, e) => preferences.Edit().PutBoolean(DONT_REMIND, true).Apply())
                .Show();
        }
    }
}
