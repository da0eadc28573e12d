/*
 * Declares two asynchronous billing calls, a purchase check and a purchase, each yielding a
 * PurchaseResponse; neither takes an item argument.
 */
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.Services
{
    public interface IBillingService
    {
        Task<PurchaseResponse> CheckIsPurchased();
        Task<PurchaseResponse> PurchaseItem();
    }
}
