using System;
using Android.Content;
using Android.Gms.Ads;
using Android.Runtime;

namespace TotalBattleHelper.Droid.Common
{
    /// <summary>
    /// Load callback for interstitial ads. The ads package's binding surfaces the loaded ad only
    /// as Java.Lang.Object, so the typed onAdLoaded(InterstitialAd) is registered here and handed
    /// to OnInterstitialAdLoaded.
    /// </summary>
    public abstract class InterstitialAdLoadCallback : Android.Gms.Ads.Interstitial.InterstitialAdLoadCallback
    {
        private static Delegate cb_onAdLoaded;

        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/interstitial/InterstitialAd;)V", "GetOnAdLoadedHandler")]
        public virtual void OnInterstitialAdLoaded(Android.Gms.Ads.Interstitial.InterstitialAd interstitialAd)
        {
        }

        private static Delegate GetOnAdLoadedHandler()
        {
            return cb_onAdLoaded ?? (cb_onAdLoaded = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)OnAdLoadedNative));
        }

        private static void OnAdLoadedNative(IntPtr jnienv, IntPtr nativeThis, IntPtr nativeAd)
        {
            var callback = GetObject<InterstitialAdLoadCallback>(jnienv, nativeThis, JniHandleOwnership.DoNotTransfer);
            var interstitialAd = GetObject<Android.Gms.Ads.Interstitial.InterstitialAd>(nativeAd, JniHandleOwnership.DoNotTransfer);
            callback.OnInterstitialAdLoaded(interstitialAd);
        }
    }

    /// <summary>
    /// Loads an interstitial ad through the ads package, reporting to the callback above.
    /// </summary>
    public static class InterstitialAd
    {
        public static void Load(Context context, string adUnitId, AdRequest adRequest, InterstitialAdLoadCallback callback)
        {
            Android.Gms.Ads.Interstitial.InterstitialAd.Load(context, adUnitId, adRequest, callback);
        }
    }
}
