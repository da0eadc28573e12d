/*
 * Computes the hourly output of one chosen resource from a list of buildings, each with a level
 * and a count, plus an optional percentage bonus. Initialize loads the production tables and picks
 * the first resource, whose setter creates an empty building list. A panel opened by
 * ShowSelectBuildingViewCommand collects level and count text, and AddBuildingCommand checks it,
 * then updates or appends a building and recalculates through CalculateProduction. Delete and edit
 * messages from building items arrive through the messenger, subscribed in ViewCreated and
 * released in ViewDestroy. The buildingToEdit field is the state that switches the panel between
 * adding and saving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CalcProductionViewModel : BaseViewModel
    {
        /// <summary>
        /// Production tables loaded in Initialize; until then CalculateProduction fails inside its
        /// try block and returns false.
        /// </summary>
        private List<ProductionModel> productions;

        private MvxSubscriptionToken deleteBuildingMessageToken;
        private MvxSubscriptionToken editBuildingMessageToken;
        /// <summary>
        /// Non-null only while the panel edits an existing building; set by the edit message and
        /// cleared by the hide command or by a successful save.
        /// </summary>
        private BuildingModel buildingToEdit;

        public CalcProductionViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            productions = Common.GetProduction();

            // Setting the resource also runs its setter, which creates the empty Buildings
            // collection that the next statement reads.
            SelectedResource = Resources.FirstOrDefault();

            IsNoAddedItemsVisible = Buildings.Count == 0;

            Result = GetTranslation(LanguageKey.Production) + ": 0 / h";
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // Strong references keep these handlers alive independently of this view model, so the
            // tokens are kept for unsubscribing in ViewDestroy.
            deleteBuildingMessageToken = messenger.Subscribe<DeleteBuildingMessage>((message) =>
            {
                // After a removal the total is recomputed from the remaining buildings, and an
                // empty list shows the placeholder again.
                Buildings.Remove(message.Sender as BuildingModel);
                IsNoAddedItemsVisible = Buildings.Count == 0;

                CalculateProduction();
            }, MvxReference.Strong);

            // Copies the building's values into the text fields before opening the panel; because
            // buildingToEdit is now set, the show command keeps these values instead of clearing
            // them.
            editBuildingMessageToken = messenger.Subscribe<EditBuildingMessage>((message) =>
            {
                buildingToEdit = message.Sender as BuildingModel;

                Level = buildingToEdit.Level.ToString();
                Count = buildingToEdit.Count.ToString();

                ShowSelectBuildingViewCommand.Execute();
            }, MvxReference.Strong);
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            messenger.Unsubscribe<DeleteBuildingMessage>(deleteBuildingMessageToken);
            messenger.Unsubscribe<EditBuildingMessage>(editBuildingMessageToken);
        }

        #region COMMANDS

        private IMvxAsyncCommand _showInfoCommand;
        /// <summary>
        /// Shows the help text in a popup whose close callback does nothing.
        /// </summary>
        public IMvxAsyncCommand ShowInfoCommand => 
            _showInfoCommand ?? (_showInfoCommand = new MvxAsyncCommand(async () =>
            {
                LogEvent("ShowInfoCommand");

                await ProcessIsBusy(() =>
                {
                    popupService.ShowPopup(GetTranslation(LanguageKey.Help),
                        GetTranslation(LanguageKey.ProductionInfo),
                        GetTranslation(LanguageKey.Close), () => 
                        {
                        }, 
                        null, null, true);
                });
            }));

        private IMvxAsyncCommand _showSelectBuildingViewCommand;
        /// <summary>
        /// Picks the hint text for the count field by resource type; a type outside the five cases
        /// leaves the previous hint in place.
        /// </summary>
        public IMvxAsyncCommand ShowSelectBuildingViewCommand =>
            _showSelectBuildingViewCommand ?? (_showSelectBuildingViewCommand = new MvxAsyncCommand(async () =>
            {
                await ProcessIsBusy(() =>
                {
                    switch (SelectedResource.Type)
                    {
                        case ResourceType.Lumber:
                            CountText = GetTranslation(LanguageKey.LumberInfo);
                            break;
                        case ResourceType.Iron:
                            CountText = GetTranslation(LanguageKey.IronInfo);
                            break;
                        case ResourceType.Stone:
                            CountText = GetTranslation(LanguageKey.StoneInfo);
                            break;
                        case ResourceType.Food:
                            CountText = GetTranslation(LanguageKey.FoodInfo);
                            break;
                        case ResourceType.Silver:
                            CountText = GetTranslation(LanguageKey.SilverInfo);
                            break;
                    }

                    // Add mode starts from empty fields, while edit mode keeps the values copied
                    // in by the edit message.
                    if (buildingToEdit == null)
                    {
                        ButtonText = GetTranslation(LanguageKey.Add);
                        Level = Count = string.Empty;
                    }
                    else
                    {
                        ButtonText = GetTranslation(LanguageKey.Save);
                    }

                    IsSelectBuildingVisible = true;
                });
            }));

        private IMvxAsyncCommand _hideSelectBuildingViewCommand;
        public IMvxAsyncCommand HideSelectBuildingViewCommand =>
            _hideSelectBuildingViewCommand ?? (_hideSelectBuildingViewCommand = new MvxAsyncCommand(async () =>
            {
                await ProcessIsBusy(() =>
                {
                    // Clearing the edit target here makes the next opening of the panel start in
                    // add mode.
                    buildingToEdit = null;
                    IsSelectBuildingVisible = false;
                    HideKeyboardEvent(null, System.EventArgs.Empty);
                });
            }));

        private IMvxAsyncCommand _addBuildingCommand;
        public IMvxAsyncCommand AddBuildingCommand =>
            _addBuildingCommand ?? (_addBuildingCommand = new MvxAsyncCommand(async () =>
            {
                // Logs the raw text as entered, before any check.
                LogEvent("AddBuildingCommand" , new Dictionary<string , string>
                {
                    { "BUILDING_LEVEL", Level },
                    { "BUILDING_COUNT", Count }
                });

                await ProcessIsBusy(() =>
                {
                    if (string.IsNullOrEmpty(Level) || string.IsNullOrEmpty(Count))
                    {
                        ShowToast(LanguageKey.IncorrectDataEntered);
                        return;
                    }

                    int level = int.Parse(Level);
                    int count = int.Parse(Count);

                    // Accepted levels run from 1 to 45 inclusive, so 0 or 46 shows a toast and
                    // nothing changes; only counts above 24 are rejected below.
                    if(level > 45 || level <= 0)
                    {
                        ShowToast($"{GetTranslation(LanguageKey.TheLevelShouldBeInTheRange)} 1 - 45");
                        return;
                    }

                    if(count > 24)
                    {
                        ShowToast($"{GetTranslation(LanguageKey.TheMaximumAmountIs)} 24");
                        return;
                    }

                    if (buildingToEdit != null)
                    {
                        // Updates the edited instance in place, including its display texts, with
                        // the values parsed again from the text fields.
                        var building = Buildings.FirstOrDefault(x => x == buildingToEdit);
                        building.Level = int.Parse(Level);
                        building.LevelText = GetTranslation(LanguageKey.Level) + " " + Level;

                        building.Count = int.Parse(Count);
                        building.CountText = GetTranslation(LanguageKey.Count) + " " + Count;
                    }
                    else
                        Buildings.Add(new BuildingModel(SelectedResource.Type, level, count, messenger, textProvider));

                    HideKeyboardEvent(null, System.EventArgs.Empty);

                    // The panel closes and edit mode ends only when the total could be calculated.
                    // On failure the panel stays open with the entered values, and a new building
                    // is taken off the list again, so adding it once more does not add it twice.
                    if (CalculateProduction())
                    {
                        // Runs only after a successful calculation, so the placeholder, edit state
                        // and panel reflect the list as it now stands.
                        IsNoAddedItemsVisible = Buildings.Count == 0;
                        buildingToEdit = null;
                        IsSelectBuildingVisible = false;

                        // An ad may be shown only after a successful add or save.
                        TryShowAd();
                    }
                    else
                    {
                        if (buildingToEdit == null)
                            Buildings.RemoveAt(Buildings.Count - 1);
                        ShowToast(LanguageKey.IncorrectDataEntered);
                    }
                });
            }));

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Sums count times per-level production over all buildings, then adds the bonus share and
        /// truncates to a whole number. For example, 3 buildings at a level producing 100 and 2 at
        /// a level producing 150 give 600; a bonus of "12.5" adds 75 for 675 per hour. Any
        /// exception, such as no table for the resource or a bonus that cannot be parsed, is
        /// logged, Result is left unchanged, and false is returned.
        /// </summary>
        public bool CalculateProduction()
        {
            try
            {
                LogEvent("CalculateProduction");

                double premium = 0;

                // Empty text and "0" both mean no bonus and skip parsing.
                if(!string.IsNullOrEmpty(AdditionalBonus) && AdditionalBonus != "0")
                {
                    // Commas are turned into dots before parsing with AllowDecimalPoint under the
                    // invariant culture. The percentage is then scaled to a fraction, so "12.5"
                    // and "12,5" become 0.125.
                    premium = double.Parse(AdditionalBonus.Replace(",", "."), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture);
                    premium = premium / 100;
                }

                // The table chosen is the first whose type list includes the selected resource;
                // with none, the loop below throws and the catch returns false.
                var production = productions.FirstOrDefault(x => x.Types.Contains(SelectedResource.Type));

                int basicProduction = 0;

                foreach (var building in Buildings)
                {
                    // Each building adds its count times the hourly production listed for its
                    // level in that table.
                    int currentProduction = production.Levels.FirstOrDefault(x => x.Level == building.Level).Production;

                    basicProduction += building.Count * currentProduction;
                }

                // The cast to int drops any fraction, so 601 with a 12.5 percent bonus, 676.125,
                // shows as 676.
                Result = $"{GetTranslation(LanguageKey.Production)}: {(int)(basicProduction + (premium * basicProduction))} / h";

                return true;
            }
            catch (System.Exception e)
            {
                LogError(e);
                return false;
            }
        }

        #endregion

        #region INotifyPropertyChanged Properties

        private MvxObservableCollection<ResourceModel> _resources;
        public MvxObservableCollection<ResourceModel> Resources
        {
            // Built once on first read with five fixed entries; names are translated at that
            // moment and kept afterwards.
            get => _resources ?? (_resources = new MvxObservableCollection<ResourceModel>(new List<ResourceModel>{
                new ResourceModel()
                {
                    Icon = "ic_lumber",
                    Name = GetTranslation(LanguageKey.Lumber),
                    Type = ResourceType.Lumber
                },
                new ResourceModel()
                {
                    Icon = "ic_iron",
                    Name = GetTranslation(LanguageKey.Iron),
                    Type = ResourceType.Iron
                },
                new ResourceModel()
                {
                    Icon = "ic_stone",
                    Name = GetTranslation(LanguageKey.Stone),
                    Type = ResourceType.Stone
                },
                new ResourceModel()
                {
                    Icon = "ic_food",
                    Name = GetTranslation(LanguageKey.Food),
                    Type = ResourceType.Food
                },
                new ResourceModel()
                {
                    Icon = "ic_silver",
                    Name = GetTranslation(LanguageKey.Silver),
                    Type = ResourceType.Silver
                }
            }));
            set => SetProperty(ref _resources, value);
        }

        private ResourceModel _selectedResource;
        public ResourceModel SelectedResource
        {
            get => _selectedResource;
            set
            {
                // The reset lines run on every assignment, even when the same resource is assigned
                // again.
                SetProperty(ref _selectedResource, value);
                // Any change of resource discards the buildings entered so far, because their
                // levels map to a different production table, and with them their total.
                Buildings = new MvxObservableCollection<BuildingModel>();
                IsNoAddedItemsVisible = true;
                Result = GetTranslation(LanguageKey.Production) + ": 0 / h";
            }
        }

        private MvxObservableCollection<BuildingModel> _buildings;
        /// <summary>
        /// Replaced wholesale by the SelectedResource setter, so this setter raises the change that
        /// rebinds the list.
        /// </summary>
        public MvxObservableCollection<BuildingModel> Buildings
        {
            get => _buildings;
            set => SetProperty(ref _buildings, value);
        }

        private bool _isSelectBuildingVisible;
        public bool IsSelectBuildingVisible
        {
            get => _isSelectBuildingVisible;
            set => SetProperty(ref _isSelectBuildingVisible, value);
        }

        private bool _isNoAddedItemsVisible;
        public bool IsNoAddedItemsVisible
        {
            get => _isNoAddedItemsVisible;
            set => SetProperty(ref _isNoAddedItemsVisible, value);
        }

        /// <summary>
        /// Raw text from the panel; it is parsed only in AddBuildingCommand.
        /// </summary>
        private string _level;
        public string Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        private string _countText;
        public string CountText
        {
            get => _countText;
            set => SetProperty(ref _countText, value);
        }


        /// <summary>
        /// Raw text from the panel, parsed only in AddBuildingCommand; it is also filled in by the
        /// edit message.
        /// </summary>
        private string _count;
        public string Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        private string _result;
        public string Result
        {
            get => _result;
            set => SetProperty(ref _result, value);
        }

        /// <summary>
        /// Percentage text; setting it does not recalculate, and it takes effect at the next
        /// CalculateProduction.
        /// </summary>
        private string _additionalBonus;
        public string AdditionalBonus
        {
            get => _additionalBonus;
            set => SetProperty(ref _additionalBonus, value);
        }

        /// <summary>
        /// Shows the translated Add text for a new building or Save when editing, as set by the
        /// show command.
        /// </summary>
        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        #endregion
    }
}
