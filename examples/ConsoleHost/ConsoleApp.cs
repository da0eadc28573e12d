using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core;
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.ConsoleHost
{
    /// <summary>
    /// Does what the splash screen and Setup do on the phone: stores the device language, registers
    /// the platform services around App.Initialize, then starts the registered app start.
    /// </summary>
    public class ConsoleApp
    {
        public TextReader In { get; set; }
        public TextWriter Out { get; set; }
        /// <summary>
        /// Repeats each line read, so a piped session reads like a typed one.
        /// </summary>
        public bool Echo { get; set; } = true;
        public ConsolePresenter Presenter { get; }

        private ConsoleApp(TextReader input, TextWriter output)
        {
            In = input;
            Out = output;
            Presenter = new ConsolePresenter(this);
        }

        /// <summary>
        /// A helper service may be handed in in place of the console one (tests do, to choose the
        /// connection).
        /// </summary>
        public static async Task<ConsoleApp> StartAsync(TextReader input, TextWriter output, IHelperService helperService = null)
        {
            var host = new ConsoleApp(input, output);

            // As SplashScreen: keep the device language unless it is English.
            var deviceLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            if (string.IsNullOrEmpty(SettingsService.DefaultLanguage) || SettingsService.DefaultLanguage != deviceLanguage && deviceLanguage != "en")
            {
                SettingsService.DefaultLanguage = deviceLanguage;
            }

            // As Setup.InitializeFirstChance, after what MvvmCross registers itself.
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton<ILoggerFactory>(NullLoggerFactory.Instance);
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(host.Presenter));
            ioc.RegisterSingleton<IFirebaseAnalyticsService>(new ConsoleAnalyticsService(host));
            ioc.RegisterSingleton<IHelperService>(helperService ?? new ConsoleHelperService(host));
            ioc.RegisterSingleton<ILoaderService>(new ConsoleLoaderService(host));

            var app = new App();
            ioc.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();

            // As Setup.InitializeLastChance.
            ioc.RegisterSingleton<IPopupService>(new ConsolePopupService(host));

            await ioc.Resolve<IMvxAppStart>().StartAsync();
            return host;
        }

        public string ReadLine()
        {
            var line = In.ReadLine();
            if (Echo)
            {
                Out.WriteLine(line == null ? string.Empty : "> " + line);
            }
            return line?.Trim() ?? string.Empty;
        }
    }
}
