/*
 * Serves as a menu of calculators. Each command is created once on the first read of its getter,
 * logs its own name and navigates to one calculator screen inside ProcessIsBusy. The commands
 * share no state and take no parameters, and they differ only in their target view model.
 */
using System;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace TotalBattleHelper.Core.ViewModels
{
	public class CalculatorsViewModel : BaseViewModel
	{
		#region Commands

		/// <summary>
		/// Backing fields for the lazily created commands. A null field means its getter has not
		/// been read yet.
		/// </summary>
		private IMvxAsyncCommand _showAceCalculatorCommand;
		private IMvxAsyncCommand _showResearchCalculatorCommand;
		private IMvxAsyncCommand _showBuildingCostsCommand;
		private IMvxAsyncCommand _showCitadelKillCalculatorCommand;
		private IMvxAsyncCommand _showProductionCalculatorCommand;
		private IMvxAsyncCommand _showDoomsdayCalculatorCommand;
		private IMvxAsyncCommand _showPowerPointsCalculatorCommand;
		private IMvxAsyncCommand _showTarMasteryCalculatorCommand;

		/// <summary>
		/// Opens the data entry step, AceDataViewModel, which in turn hands its setups to
		/// AceCalculatorViewModel.
		/// </summary>
		public IMvxAsyncCommand ShowAceCalculatorCommand
		{
			get
			{
				return _showAceCalculatorCommand ?? (_showAceCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					// Using nameof keeps the logged event name in step with the property name if
					// the property is renamed.
					LogEvent(nameof(ShowAceCalculatorCommand));

					// The navigation is awaited inside ProcessIsBusy, so the command's task
					// completes only after Navigate returns.
					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<AceDataViewModel>();
					});
				}));
			}
		}

		public IMvxAsyncCommand ShowResearchCalculatorCommand
		{
			get
			{
				return _showResearchCalculatorCommand ?? (_showResearchCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowResearchCalculatorCommand));

					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<ResearchTypeViewModel>();
					});
				}));
			}
		}

		/// <summary>
		/// This targets BuildingTypeViewModel, not BuildingsCostViewModel directly.
		/// BuildingsCostViewModel needs a NameValueModel through Prepare, which this parameterless
		/// Navigate does not pass.
		/// </summary>
		public IMvxAsyncCommand ShowBuildingCostsCommand
		{
			get
			{
				return _showBuildingCostsCommand ?? (_showBuildingCostsCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowBuildingCostsCommand));

					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<BuildingTypeViewModel>();
					});
				}));
			}
		}

		public IMvxAsyncCommand ShowCitadelKillCalculatorCommand
		{
			get
			{
				return _showCitadelKillCalculatorCommand ?? (_showCitadelKillCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowCitadelKillCalculatorCommand));

					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<CalcCitadelKillViewModel>();
					});
				}));
			}
		}

		public IMvxAsyncCommand ShowProductionCalculatorCommand
		{
			get
			{
				return _showProductionCalculatorCommand ?? (_showProductionCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowProductionCalculatorCommand));

					await ProcessIsBusy(async () => 
					{ 
						await NavigationService.Navigate<CalcProductionViewModel>(); 
					});
				}));
			}
		}

		public IMvxAsyncCommand ShowDoomsdayCalculatorCommand
		{
			get
			{
				return _showDoomsdayCalculatorCommand ?? (_showDoomsdayCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowDoomsdayCalculatorCommand));

					await ProcessIsBusy(async () =>
					{
                        await NavigationService.Navigate<DoomsDayViewModel>();
                    });
				}));
			}
		}
		public IMvxAsyncCommand ShowPowerPointsCalculatorCommand
		{
			get
			{
				return _showPowerPointsCalculatorCommand ?? (_showPowerPointsCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowPowerPointsCalculatorCommand));
										
					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<CalcPowerPointsViewModel>();
					});
				}));
			}
		}
		/// <summary>
		/// Last of the menu commands. A new calculator needs its own field above and a getter in
		/// this same pattern.
		/// </summary>
		public IMvxAsyncCommand ShowTarMasteryCalculatorCommand
		{
			get
			{
				return _showTarMasteryCalculatorCommand ?? (_showTarMasteryCalculatorCommand = new MvxAsyncCommand(async () =>
				{
					LogEvent(nameof(ShowTarMasteryCalculatorCommand));

					await ProcessIsBusy(async () =>
					{
						await NavigationService.Navigate<CalcTarMasteryViewModel>();
					});
				}));
			}
		}

		#endregion

		/// <summary>
		/// Takes only the services BaseViewModel needs. The commands are built lazily, not here.
		/// </summary>
		public CalculatorsViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
		{
		}
	}
}
