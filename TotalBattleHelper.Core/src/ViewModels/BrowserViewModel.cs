/*
 * Holds the address and title for a browser page, filled from a key/value pair passed in at
 * navigation.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace TotalBattleHelper.Core.ViewModels
{
    public class BrowserViewModel : BaseViewModel, IMvxViewModel<KeyValuePair<string, string>>
    {
        public string Url { get; set; }
        public string BrowserTitle { get; set; }

        public BrowserViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {

        }

        /// <summary>
        /// The pair's Key becomes Url and its Value becomes BrowserTitle; neither is checked.
        /// </summary>
        public void Prepare(KeyValuePair<string, string> parameter)
        {
            Url = parameter.Key;
            BrowserTitle = parameter.Value;
        }
    }
}
