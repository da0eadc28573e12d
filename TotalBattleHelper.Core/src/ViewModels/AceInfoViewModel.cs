/*
 * Adds no state or behavior beyond BaseViewModel. AceCalculatorViewModel.ShowInfo navigates here.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace TotalBattleHelper.Core.ViewModels
{
	public class AceInfoViewModel : BaseViewModel
	{
		public AceInfoViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
		{
		}
	}
}
