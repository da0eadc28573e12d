using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using TotalBattleHelper.ConsoleHost;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Services;
using TotalBattleHelper.Core.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TotalBattleHelper.Core.Tests
{
    /// <summary>
    /// Starts the app as the console host does, with a settings file of its own, an online
    /// connection and typed answers for popups.
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        private readonly string settingsFile;

        public ConsoleApp Host { get; private set; }
        public StringWriter Output { get; } = new StringWriter();
        public TestHelperService Helper { get; } = new TestHelperService();

        private TestApp(string settingsFile)
        {
            this.settingsFile = settingsFile;
        }

        public static async Task<TestApp> Start(string settingsFile = null)
        {
            var app = new TestApp(settingsFile ?? Path.Combine(Path.GetTempPath(), $"tbh-test-{Guid.NewGuid()}.txt"));
            Environment.SetEnvironmentVariable("TOTALBATTLEHELPER_SETTINGS", app.settingsFile);
            Constants.IS_RULES_CONFIRMED = false;
            app.Host = await ConsoleApp.StartAsync(new StringReader(string.Empty), app.Output, app.Helper);
            return app;
        }

        /// <summary>
        /// A second start on the same settings file, as the next launch of the app.
        /// </summary>
        public Task<TestApp> Restart() => Start(settingsFile);

        /// <summary>
        /// Gives consent and passes the info screen, as a user does on a first start.
        /// </summary>
        public static async Task<TestApp> StartAtMainMenu()
        {
            var app = await Start();
            var privacy = app.Screen<PrivacyViewModel>();
            privacy.IsPrivacyPolicyConfirmed = true;
            await privacy.ContinueCommand.ExecuteAsync();
            await app.Screen<TotalBattleInfoViewModel>().ContinueCommand.ExecuteAsync();
            return app;
        }

        public T Screen<T>() where T : class => Assert.IsType<T>(Host.Presenter.Current);

        public T Tab<T>() where T : class => (T)Host.Presenter.Tabs.Single(x => x.GetType() == typeof(T));

        /// <summary>
        /// Opens a screen through one of the main menu tab's commands.
        /// </summary>
        public async Task<T> Open<T>(Func<Task> command) where T : class
        {
            await command();
            await Host.Presenter.Settle();
            return Screen<T>();
        }

        /// <summary>
        /// Runs a command and waits for what its ad handler started.
        /// </summary>
        public async Task Run(Task command)
        {
            await command;
            await Host.Presenter.Settle();
        }

        /// <summary>
        /// Lines typed in answer to the popups that come next.
        /// </summary>
        public void Answer(params string[] lines) => Host.In = new StringReader(string.Join("\n", lines) + "\n");

        public List<string> Toasts => Output.ToString().Split('\n').Where(x => x.StartsWith("[toast] ")).Select(x => x.Substring(8).Trim()).ToList();

        public string Text(Enums.LanguageKey key) => ((BaseViewModel)Host.Presenter.Current).GetTranslation(key);

        public void Dispose()
        {
            CrossInAppBilling.Current = new UnpaidInAppBilling();
            File.Delete(settingsFile);
        }
    }

    public class TestHelperService : IHelperService
    {
        /// <summary>
        /// How many of the next connection checks find no connection.
        /// </summary>
        public int OfflineChecks { get; set; }
        public bool IsConnected => OfflineChecks-- <= 0;
        public string VersionName => "1.0.0";
        public List<string> Opened { get; } = new List<string>();
        public void ShowMarket() => Opened.Add("market");
        public void SendMail(string email, string subject) => Opened.Add(email);
        public bool ClearCache() => true;
        public float GetNativeSize(float size) => size;
    }

    /// <summary>
    /// A store that holds the given products and sells them.
    /// </summary>
    public class TestBilling : IInAppBilling
    {
        public bool Connects { get; set; } = true;
        public bool Acknowledges { get; set; } = true;
        public List<string> Owned { get; } = new List<string>();

        public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(Connects);
        public Task DisconnectAsync() => Task.CompletedTask;
        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
            Task.FromResult(Owned.Select(x => new InAppBillingPurchase { ProductId = x, State = PurchaseState.Purchased }));
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null)
        {
            Owned.Add(productId);
            return Task.FromResult(new InAppBillingPurchase { ProductId = productId, PurchaseToken = "token", State = PurchaseState.Purchased });
        }
        public Task<bool> AcknowledgePurchaseAsync(string purchaseToken) => Task.FromResult(Acknowledges);
    }
}
