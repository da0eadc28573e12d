/*
 * Declares platform helpers: version-name and connectivity queries, opening the market, composing
 * mail, clearing the cache, and converting a size to a native size.
 */
namespace TotalBattleHelper.Core.Services
{
    public interface IHelperService
    {
        string VersionName { get; }
        bool IsConnected { get; }
        void ShowMarket();
        void SendMail(string email, string subject);
        bool ClearCache();
        float GetNativeSize(float size);
    }
}
