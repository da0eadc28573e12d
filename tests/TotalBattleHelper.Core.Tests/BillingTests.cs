/*
 * Checks that BillingService reports NotPurchased for a purchase the store did not acknowledge,
 * and NotConnected for both the purchase check and a new purchase once the store stops connecting.
 */
using System.Threading.Tasks;
using Plugin.InAppBilling;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Services;
using Xunit;

namespace TotalBattleHelper.Core.Tests
{
    public class BillingTests
    {
        [Fact]
        public async Task UnacknowledgedPurchaseAndLostConnectionDoNotCount()
        {
            using var app = await TestApp.Start();
            var store = new TestBilling { Acknowledges = false };
            CrossInAppBilling.Current = store;
            var billing = new BillingService();

            Assert.Equal(PurchaseResponse.NotPurchased, await billing.PurchaseItem());
            // The same store stays in place; only its connection is cut.
            store.Connects = false;
            Assert.Equal(PurchaseResponse.NotConnected, await billing.CheckIsPurchased());
            Assert.Equal(PurchaseResponse.NotConnected, await billing.PurchaseItem());
        }
    }
}
