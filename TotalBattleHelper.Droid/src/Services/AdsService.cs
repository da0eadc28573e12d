/*
 * Runs the ad-consent flow for one BaseActivity and builds ad requests that follow the stored
 * consent. If a consent status is already stored, InitConsent raises SetAdsEvent at once.
 * Otherwise it asks for a consent update with this object as the listener. A successful update
 * loads the consent form on the UI thread, and the form shows itself once loaded. Closing the form
 * stores the chosen status and raises SetAdsEvent, and GetAdRequest later reads that same stored
 * status.
 */
using Android.App;
using Android.Gms.Ads;
using Android.OS;
using Com.Google.Ads.Consent;
using Google.Ads.Mediation.Admob;
using Java.Lang;
using Java.Net;
using MvvmCross;
using System;
using System.Collections.Generic;
using TotalBattleHelper.Core.Services;
using TotalBattleHelper.Droid.Views;

namespace TotalBattleHelper.Droid.Services
{
    public class AdsService<T> : ConsentFormListener, IConsentInfoUpdateListener where T : class, MvvmCross.ViewModels.IMvxViewModel
    {
        private readonly IFirebaseAnalyticsService _analyticsService;
        private readonly BaseActivity<T> _activity;
        /// <summary>
        /// Fetched through GetInstance on every read instead of being cached, so each access sees
        /// the latest stored status.
        /// </summary>
        public ConsentInformation ConsentInformation => ConsentInformation.GetInstance(_activity);
        /// <summary>
        /// Null until LoadConsentForm builds it; OnConsentFormLoaded relies on it being set.
        /// </summary>
        public ConsentForm ConsentForm { get; private set; }
        public EventHandler SetAdsEvent { get; set; }
        public List<string> TestDevices
        {
            get
            {
                // A new list is built on every read.
                List<string> list = new List<string>();
                list.Add("TEST_DEVICE_ID_1");
                list.Add("TEST_DEVICE_ID_2");
                return list;
            }
        }

        public AdsService(BaseActivity<T> activity)
        {
            _analyticsService = Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
            _activity = activity;
        }

        public void InitConsent()
        {
            if (ConsentInformation.ConsentStatus == ConsentStatus.Unknown)
            {
                var publisherIds = new string[] { "pub-PUBLISHER_ID_PLACEHOLDER" };
                ConsentInformation.RequestConsentInfoUpdate(publisherIds, this);
            }
            else
            {
                SetAdsEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public AdRequest GetAdRequest()
        {
            MobileAds.RequestConfiguration = new RequestConfiguration.Builder()
                    .Build();

            Bundle bundle = new Bundle();
            // npa is 1 only for NonPersonalized; Personalized and Unknown both send 0. The bundle
            // is attached as network extras for the AdMob adapter class.
            if (ConsentInformation.ConsentStatus == ConsentStatus.NonPersonalized)
            {
                bundle.PutString("npa", "1");
            }
            else
            {
                bundle.PutString("npa", "0");
            }
            return new AdRequest.Builder()
                .AddNetworkExtrasBundle(Class.FromType(typeof(AdMobAdapter)), bundle)
                .Build();
       }

        public void LoadConsentForm()
        {
            // Building runs through RunOnUiThread so it happens on the activity's UI thread,
            // whatever thread calls LoadConsentForm.
            _activity.RunOnUiThread(new Action(() =>
            {
                ConsentForm.Builder builder = new ConsentForm.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new URL("https://www.appmaker.example/apps/totalbattlehelper/privacy-policy-en.html"));

                builder.WithListener(this);
                builder.WithPersonalizedAdsOption();
                builder.WithNonPersonalizedAdsOption();

                ConsentForm = builder.Build();
                ConsentForm.Load();
            }));
        }

        public void OnConsentInfoUpdated(ConsentStatus consentStatus)
        {
            // The reported status is not checked, so every successful update loads the form.
            LoadConsentForm();
        }

        public void OnFailedToUpdateConsentInfo(string reason)
        {
            // Only logged: on this path SetAdsEvent is never raised.
            _analyticsService.LogError("OnFailedToUpdateConsentInfo: " + reason);
        }

        public override void OnConsentFormClosed(ConsentStatus consentStatus, Java.Lang.Boolean userPrefersAdFree)
        {
            base.OnConsentFormClosed(consentStatus, userPrefersAdFree);
            // Stored back so later InitConsent and GetAdRequest calls read the user's choice; if
            // the form closes with Unknown, no ad event is raised.
            ConsentInformation.ConsentStatus = consentStatus;

            if (consentStatus != ConsentStatus.Unknown)
            {
                SetAdsEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void OnConsentFormLoaded()
        {
            ConsentForm.Show();
        }
    }
}
