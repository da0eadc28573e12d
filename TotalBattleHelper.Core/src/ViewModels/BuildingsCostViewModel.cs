/*
 * Shows the cost list for one building type. Prepare stores the NameValueModel passed in and uses
 * its Name as the title. Initialize then loads the costs for its Value from
 * Common.GetBuildingsCost into BuildingsCosts. Because Initialize reads buildingType, Prepare must
 * have run first.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
	public class BuildingsCostViewModel : BaseViewModel, IMvxViewModel<NameValueModel>
	{
		#region Fields

		private NameValueModel buildingType;

		#endregion

		#region Properties

		private MvxObservableCollection<BuildingCostModel> _buildingsCosts;
		public MvxObservableCollection<BuildingCostModel> BuildingsCosts
		{
			get { return _buildingsCosts; }
			set { SetProperty(ref _buildingsCosts, value); }
		}

		#endregion

		#region Constructor

		public BuildingsCostViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
		{
		}

		#endregion

		#region Methods
		public override async Task Initialize()
		{
			await base.Initialize();

			// Replacing the whole collection raises one change notification for the bound list.
			BuildingsCosts = new MvxObservableCollection<BuildingCostModel>(Common.GetBuildingsCost(buildingType.Value));
		}

		public void Prepare(NameValueModel parameter)
		{
			buildingType = parameter;

			Title = buildingType.Name;
		}
		#endregion
	}
}
