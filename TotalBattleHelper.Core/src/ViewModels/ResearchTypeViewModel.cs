/*
 * Lists research categories in two groups, unlock and boost, each entry pairing a translated
 * display name with a fixed key value. Initialize fills both collections; choosing an entry logs
 * it, keeps it in a field and passes it to ResearchViewModel as the navigation parameter.
 * Navigation happens right away only when TryShowAd returns false; the public Continue method
 * reads the stored choice.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class ResearchTypeViewModel : BaseViewModel
    {
        #region Backing fields

        private IMvxAsyncCommand<Models.NameValueModel> _selectResearchTypeCommand;
        /// <summary>
        /// Holds the last chosen entry so that Continue can send it; it stays null until the
        /// command runs once.
        /// </summary>
        private Models.NameValueModel selectedResearchType;
        private MvxObservableCollection<Models.NameValueModel> _unlockResearchTypes;
        private MvxObservableCollection<Models.NameValueModel> _boostResearchTypes;

        #endregion

        #region Constructors

        public ResearchTypeViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Lifecycle

        public override async Task Initialize()
        {
            // Base initialization is awaited first, then both lists are built; the translations
            // are looked up once per screen instance.
            await base.Initialize();

            // The second argument is the key that ResearchViewModel hands to Common.GetResearch to
            // load that category's entries.
            UnlockResearchTypes = new MvxObservableCollection<Models.NameValueModel>(
                new List<Models.NameValueModel>
                {
                    new Models.NameValueModel(GetTranslation(LanguageKey.Guardsmen_1), "guardsmen_1"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Specialists_1), "specialists_1"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Monsters_1), "monsters_1"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.EngineerCorps_1), "engineer_corps_1"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Archeology), "archeology"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Blacksmithing), "blacksmithing"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Guardsmen_2), "guardsmen_2"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Specialists_2), "specialists_2"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.EngineerCorps_2), "engineer_corps_2"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Monsters_2), "monsters_2")
                });

            BoostResearchTypes = new MvxObservableCollection<Models.NameValueModel>(
                new List<Models.NameValueModel>
                {
                    new Models.NameValueModel(GetTranslation(LanguageKey.ArmyModernization), "army_modernization"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Economy), "economy"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.MonstersBoost), "monsters_boost"),
                    new Models.NameValueModel(GetTranslation(LanguageKey.Logistics), "logistics")
                });
        }

        #endregion

        #region Navigation commands

        public IMvxAsyncCommand<Models.NameValueModel> SelectResearchTypeCommand
        {
            get
            {
                // Built once on first read and cached, like the other commands.
                return _selectResearchTypeCommand ??
                    (_selectResearchTypeCommand = new MvxAsyncCommand<Models.NameValueModel>(async (researchType) =>
                    {
                        await ProcessIsBusy(async () =>
                        {
                            // Logging happens inside the busy wrapper, and the stored selection is
                            // set before the ad check so a later Continue sends this entry.
                            LogEvent("SelectResearchTypeCommand", "RESEARCH_TYPE_NAME", researchType.Name);
                            selectedResearchType = researchType;
                            if (!TryShowAd())
                            {
                                await Continue();
                            }
                        });
                    }));
            }
        }

        public async Task Continue()
        {
            // Must follow a selection: ResearchViewModel reads Name and Value from this parameter
            // without a null check.
            await NavigationService.Navigate<ResearchViewModel, Models.NameValueModel>(selectedResearchType);
        }

        /// <summary>
        /// Bound lists for the two groups; set only in Initialize.
        /// </summary>
        public MvxObservableCollection<Models.NameValueModel> UnlockResearchTypes
        {
            get => _unlockResearchTypes;
            set => SetProperty(ref _unlockResearchTypes, value);
        }

        public MvxObservableCollection<Models.NameValueModel> BoostResearchTypes
        {
            get => _boostResearchTypes;
            set => SetProperty(ref _boostResearchTypes, value);
        }

        #endregion
    }
}
