/*
 * A resx text provider whose culture can change at runtime: it starts on the given culture name,
 * or the base default when that is empty, then switches on each LanguageChangedMessage.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.ResxLocalization;
using System.Globalization;
using System.Resources;

namespace TotalBattleHelper.Core
{
    public class MyResxTextProvider : MvxResxTextProvider
    {
        private readonly MvxSubscriptionToken _token;
        private readonly IMvxMessenger _messenger;

        public MyResxTextProvider(ResourceManager resourceManager, string cultureInfoString) : base(resourceManager)
        {
            if (!string.IsNullOrEmpty(cultureInfoString))
            {
                CurrentLanguage = new CultureInfo(cultureInfoString);
            }

            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            if (_messenger != null)
            {
                // The token is held in a field because the messenger drops a subscription once its
                // token is collected.
                _token = _messenger.Subscribe<LanguageChangedMessage>(obj => { CurrentLanguage = new CultureInfo(obj.LangId); });
            }
        }
    }
}
