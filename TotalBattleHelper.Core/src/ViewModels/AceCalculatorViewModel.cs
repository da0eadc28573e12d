/*
 * Turns three guard setups, received as JSON in Prepare, into a profit list. Initialize filters
 * the common squads and builds one ProfitModel per squad from the Melee, Ranged and Mounted
 * setups, then publishes them through Result for binding. Initialize reads those three properties,
 * so Prepare must have filled them first. ShowInfo only navigates to the info screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    /// <summary>
    /// Ranks common squads by profit using the three guard setups passed in as a JSON string by
    /// AceDataViewModel.
    /// </summary>
    public class AceCalculatorViewModel : BaseViewModel, MvvmCross.ViewModels.IMvxViewModel<string>
    {
        private List<SquadModel> commonSquads;

        public UnitMod Melee { get; set; }

        public UnitMod Ranged { get; set; }

        public UnitMod Mounted { get; set; }

        public AceCalculatorViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        public void Prepare(string parameter)
        {
            // Each key must be present in the JSON. The names match the anonymous object that
            // AceDataViewModel.Continue serializes.
            var param = JsonConvert.DeserializeObject<JObject>(parameter);

            Ranged = param["Ranged"].ToObject<UnitMod>();
            Melee = param["Melee"].ToObject<UnitMod>();
            Mounted = param["Mounted"].ToObject<UnitMod>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Only common squads of level 11 and up count, and any squad whose Main is "Flying"
            // is excluded.
            commonSquads = Common.GetSquads()
                .Where(x => x.Type == Enums.SquadType.Common && x.Level >= 11 && x.Main != "Flying")
                .ToList();

            // Every squad gets the same three setups, in Melee, Ranged, Mounted order. The lazy
            // query runs once, when the collection below copies it.
            var profitModels = commonSquads.Select(x => new ProfitModel(x, new List<UnitMod> { Melee, Ranged, Mounted }, textProvider));

            Result = new MvvmCross.ViewModels.MvxObservableCollection<ProfitModel>(profitModels);
        }

        private MvvmCross.ViewModels.MvxObservableCollection<ProfitModel> _result;
        public MvvmCross.ViewModels.MvxObservableCollection<ProfitModel> Result
        {
            get { return _result; }
            // SetProperty raises the change notification, so replacing Result refreshes the bound
            // list.
            set { SetProperty(ref _result, value); }
        }

        public async Task ShowInfo()
        {
            LogEvent(nameof(ShowInfo));

            await ProcessIsBusy(async () =>
            {
                await NavigationService.Navigate<AceInfoViewModel>();
            });
        }
    }
}
