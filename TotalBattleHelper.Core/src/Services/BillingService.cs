/*
 * Checks for, and buys, a single in-app product through the in-app billing plugin. Each call
 * connects to the store, runs its one query or purchase, and disconnects in a finally block, so no
 * connection is held between calls. Exceptions are reported to the analytics service as error
 * messages and turned into NotPurchased. Callers therefore get Purchased, NotPurchased or
 * NotConnected.
 */
using Plugin.InAppBilling;
using System;
using System.Linq;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.Services
{
    public class BillingService : IBillingService
    {
        private readonly IFirebaseAnalyticsService _analyticsService;
        /// <summary>
        /// The same store product id is used by both the ownership check and the purchase, so it
        /// must match the product configured in the store.
        /// </summary>
        private readonly string PRODUCT_ID = "small";

        public BillingService()
        {
            // The analytics service is resolved from the IoC container at construction, so it must
            // be registered before this service is created.
            _analyticsService = MvvmCross.Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
        }

        public async Task<PurchaseResponse> CheckIsPurchased()
        {
            // On platforms without billing support the app is reported as not purchased, and the
            // store is never contacted.
            if (!CrossInAppBilling.IsSupported)
            {
                return PurchaseResponse.NotPurchased;
            }

            try
            {
                var billing = CrossInAppBilling.Current;

                if (!await billing.ConnectAsync(true))
                {
                    return PurchaseResponse.NotConnected;
                }

                // A null purchase list counts as no purchase. Any owned entry with the matching
                // product id counts as purchased.
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                //Check for existing purchase
                if (purchases?.Any(p => p.ProductId == PRODUCT_ID) ?? false)
                {
                    return PurchaseResponse.Purchased;
                }

                return PurchaseResponse.NotPurchased;
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
            }
            finally
            {
                // The finally block also runs after each return inside the try, so every path
                // through the method ends with a disconnect.
                await CrossInAppBilling.Current.DisconnectAsync();
            }

            return PurchaseResponse.NotPurchased;
        }

        public async Task<PurchaseResponse> PurchaseItem()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                if (!await billing.ConnectAsync(true))
                {
                    return PurchaseResponse.NotConnected;
                }

                // A null result, or any state other than Purchased, falls through to NotPurchased
                // after disconnecting.
                var purchase = await billing.PurchaseAsync(PRODUCT_ID, ItemType.InAppPurchase);

                // Check purchase
                if (purchase != null && purchase.State == Plugin.InAppBilling.PurchaseState.Purchased)
                {
                    //Acknowledge purchase
                    var isAcknowledged = await billing.AcknowledgePurchaseAsync(purchase.PurchaseToken);
                    // The purchase only counts once the store confirms the acknowledgement; if
                    // acknowledgement fails, the result is NotPurchased.
                    if (isAcknowledged)
                    {
                        return PurchaseResponse.Purchased;
                    }
                    else
                    {
                        return PurchaseResponse.NotPurchased;
                    }
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                _analyticsService.LogError(purchaseEx.Message);
            }
            catch (Exception ex)
            {
                _analyticsService.LogError(ex.Message);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            return PurchaseResponse.NotPurchased;
        }
    }
}
