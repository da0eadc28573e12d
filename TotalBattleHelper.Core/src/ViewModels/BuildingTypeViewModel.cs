/*
 * Builds a list of building types for the user to pick from and passes the pick on to the
 * building-cost screen. Initialize pairs each translated display name with a cost key, with
 * several names sharing one key, and sorts the list by the translated name. The select command
 * stores the chosen item in a field and then either lets TryShowAd take over or navigates straight
 * away. Continue reads that field, so it must run only after a selection has been stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class BuildingTypeViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the last pick between the select command and Continue; it is null until a building
        /// type has been chosen.
        /// </summary>
        NameValueModel selectedBuildingType;

        public BuildingTypeViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
           : base(logProvider, navigationService)
        {
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            // The second argument is the key the cost screen works from, and it is not unique:
            // Academy and Consulate share one key, seven buildings share "others", and Mansion and
            // Farmer's House share another. Only the display name tells those items apart.
            var tempBuildingTypes = new List<NameValueModel>()
            {
                new NameValueModel(GetTranslation(LanguageKey.Capitol),"capitol"),
                new NameValueModel(GetTranslation(LanguageKey.Academy),"academy_consulate"),
                new NameValueModel(GetTranslation(LanguageKey.Consulate),"academy_consulate"),
                new NameValueModel(GetTranslation(LanguageKey.Barracks),"others"),
                new NameValueModel(GetTranslation(LanguageKey.Warehouse),"others"),
                new NameValueModel(GetTranslation(LanguageKey.Temple),"others"),
                new NameValueModel(GetTranslation(LanguageKey.Forge),"others"),
                new NameValueModel(GetTranslation(LanguageKey.Caravan),"others"),
                new NameValueModel(GetTranslation(LanguageKey.TarWorkshop),"others"),
                new NameValueModel(GetTranslation(LanguageKey.PortalMaster),"others"),
                new NameValueModel(GetTranslation(LanguageKey.LumberjacksHouse),"lumberjack_house"),
                new NameValueModel(GetTranslation(LanguageKey.Foundry),"foundry"),
                new NameValueModel(GetTranslation(LanguageKey.StonecuttersHouse),"stonecutters_house"),
                new NameValueModel(GetTranslation(LanguageKey.CityGate),"city_gate"),
                new NameValueModel(GetTranslation(LanguageKey.CityWall),"city_walls"),
                new NameValueModel(GetTranslation(LanguageKey.Mansion),"mansion_farmer_house"),
                new NameValueModel(GetTranslation(LanguageKey.FarmersHouse),"mansion_farmer_house"),
            };
            // Sorting by the translated Name makes the on-screen order follow the app language
            // rather than the order written here.
            BuildingTypes = new MvxObservableCollection<NameValueModel>(tempBuildingTypes.OrderBy(x => x.Name));
        }

        IMvxAsyncCommand<NameValueModel> _selectBuildingTypeCommand;
        public IMvxAsyncCommand<NameValueModel> SelectBuildingTypeCommand => _selectBuildingTypeCommand ?? (_selectBuildingTypeCommand = new MvxAsyncCommand<NameValueModel>(async (buildingType) =>
        {
            LogEvent(nameof(SelectBuildingTypeCommand), "BUILDING_TYPE_NAME", buildingType.Name);
            await ProcessIsBusy(async () =>
            {
                selectedBuildingType = buildingType;
                // The field is set before the ad check so that Continue navigates with this choice
                // whenever it runs; navigation happens here only when TryShowAd returns false.
                if (!TryShowAd())
                {
                    await Continue();
                }
            });
        }));

        public async Task Continue()
        {
            // Passes the whole model, both name and key, as the navigation parameter for
            // BuildingsCostViewModel.
            await NavigationService.Navigate<BuildingsCostViewModel, NameValueModel>(selectedBuildingType);
        }

        MvxObservableCollection<NameValueModel> _buildingTypes;
        public MvxObservableCollection<NameValueModel> BuildingTypes { get => _buildingTypes; set => SetProperty(ref _buildingTypes, value); }
    }
}
