/*
 * Configures MvvmCross startup on Android for App and is driven by the framework, which calls
 * these overrides itself during setup. It appends the RecyclerView assembly to the view assemblies
 * and builds the presenter from that same list. Platform services are registered as singletons in
 * two stages, so the first-chance ones exist before the popup service is added. It also adds a
 * "Language" value converter and routes Microsoft logging through Serilog to the Android log.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using Serilog;
using TotalBattleHelper.Core;
using System.Collections.Generic;
using System.Reflection;
using AuditApp.Android;

using MvvmCross.Converters;
using MvvmCross.Localization;

using Microsoft.Extensions.Logging;
using Serilog.Extensions.Logging;

namespace TotalBattleHelper.Droid
{
    public class Setup : MvxAndroidSetup<App>
    {
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // The base list is copied before adding, so the base assemblies stay and
                // MvxRecyclerView's assembly is appended, letting layouts name that view type.
                var list = new List<Assembly>(base.AndroidViewAssemblies);
                list.Add(typeof(MvxRecyclerView).Assembly);
                return list;
            }
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // Uses the extended list from the property above, so the presenter sees the same view
            // assemblies as layout inflation.
            return new MvxAndroidViewPresenter(AndroidViewAssemblies);
        }

        protected override void InitializeFirstChance(MvvmCross.IoC.IMvxIoCProvider iocProvider)
        {
            base.InitializeFirstChance(iocProvider);
            // Each service is constructed eagerly here, in the first-chance stage, one instance
            // per interface.
            Mvx.IoCProvider.RegisterSingleton<Core.Services.IFirebaseAnalyticsService>(new Services.FirebaseAnalyticsService());
            Mvx.IoCProvider.RegisterSingleton<Core.Services.IHelperService>(new Services.HelperService());
            Mvx.IoCProvider.RegisterSingleton<Core.Services.ILoaderService>(new Services.LoaderService());
        }

        protected override void InitializeLastChance(MvvmCross.IoC.IMvxIoCProvider iocProvider)
        {
            base.InitializeLastChance(iocProvider);
            Mvx.IoCProvider.RegisterSingleton<Core.Services.IPopupService>(new Services.PopupService());
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            base.FillValueConverters(registry);
            // AddOrOverwrite replaces any converter the base already registered under "Language"
            // instead of failing on the duplicate name.
            registry.AddOrOverwrite("Language", new MvxLanguageConverter());
        }

        protected override ILoggerProvider CreateLogProvider()
        {
            // A null logger makes the provider write through the static Log.Logger, and false
            // means the provider does not dispose that logger.
            return new SerilogLoggerProvider(null, false);
        }

        protected override Microsoft.Extensions.Logging.ILoggerFactory CreateLogFactory()
        {
            // Log.Logger must be set before the factory is returned, because the factory writes to
            // the static logger; Debug is the lowest level recorded, in the Android log.
            Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Debug()
                    .WriteTo.AndroidLog()
                    .CreateLogger();

            // Same null logger and false dispose flag as the provider above; the last null passes
            // no extra provider collection.
            return new SerilogLoggerFactory(null, false, null);
        }
    }
}
