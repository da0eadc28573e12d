/*
 * Totals a player's VIP points from how many items of each point value they hold. ViewAppearing
 * rebuilds the ten value rows from the counts saved in SettingsService and computes the total. The
 * select command opens a number input for one row, writes the new count into it, saves all ten
 * counts back and recomputes. Saving depends on the rows staying in the order they are created,
 * because it maps list positions to settings by index.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CalcPowerPointsViewModel : BaseViewModel
    {
        public CalcPowerPointsViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
           : base(logProvider, navigationService)
        {
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // The list is rebuilt each time the view appears, so counts come from settings rather
            // than from the previous list.
            VipPoints = new MvxObservableCollection<VipPointsModel> {
                new VipPointsModel (100, SettingsService.Vip100),
                new VipPointsModel (250, SettingsService.Vip250),
                new VipPointsModel (500, SettingsService.Vip500),
                new VipPointsModel (750, SettingsService.Vip750),
                new VipPointsModel (1500, SettingsService.Vip1500),
                new VipPointsModel (3000, SettingsService.Vip3000),
                new VipPointsModel (5000, SettingsService.Vip5000),
                new VipPointsModel (15000, SettingsService.Vip15000),
                new VipPointsModel (50000, SettingsService.Vip50000),
                new VipPointsModel (250000, SettingsService.Vip250000),
            };
            Calculate();
        }

        void Calculate()
        {
            // Sums count times value over all rows, e.g. 3 of 100 and 2 of 250 give 300 + 500 =
            // 800, then formats the total with ToNumberString.
            Result = VipPoints.Sum(x => x.Count * x.Value).ToNumberString();
        }

        IMvxAsyncCommand<VipPointsModel> _selectVipPointsCommand;
        public IMvxAsyncCommand<VipPointsModel> SelectVipPointsCommand => _selectVipPointsCommand ?? (_selectVipPointsCommand = new MvxAsyncCommand<VipPointsModel>(async (vipPoints) =>
        {
            LogEvent("SelectVipPointsCommand", "POINTS_VALUE", vipPoints.StringValue);
            await ProcessIsBusy(() =>
            {
                // The prompt shows the row's point value in brackets, and the input is prefilled
                // with the current count, or left empty when the count is zero.
                popupService.ShowInputPopup($"{GetTranslation(LanguageKey.InputCountOfYourVipPoints)} [{vipPoints.Value}]"
                                            , GetTranslation(LanguageKey.Save), () =>
                                            {
                                                // A blank or non-numeric entry fails TryParse, which
                                                // sets the count to 0.
                                                int.TryParse(popupService.InputText_1, out var value);
                                                vipPoints.Count = value;
                                                // Indexes 0 to 9 follow the order built in
                                                // ViewAppearing, from 100 up to 250000. Reordering
                                                // either list would save counts under the wrong
                                                // value.
                                                SettingsService.Vip100 = VipPoints[0].Count;
                                                SettingsService.Vip250 = VipPoints[1].Count;
                                                SettingsService.Vip500 = VipPoints[2].Count;
                                                SettingsService.Vip750 = VipPoints[3].Count;
                                                SettingsService.Vip1500 = VipPoints[4].Count;
                                                SettingsService.Vip3000 = VipPoints[5].Count;
                                                SettingsService.Vip5000 = VipPoints[6].Count;
                                                SettingsService.Vip15000 = VipPoints[7].Count;
                                                SettingsService.Vip50000 = VipPoints[8].Count;
                                                SettingsService.Vip250000 = VipPoints[9].Count;
                                                // Recomputed after saving so that Result matches the
                                                // stored counts.
                                                Calculate();
                                                TryShowAd();
                                            }, InputType.Number, vipPoints.Count > 0 ? vipPoints.Count.ToString() : string.Empty);
            });
        }));

        MvxObservableCollection<VipPointsModel> _vipPoints;
        public MvxObservableCollection<VipPointsModel> VipPoints { get => _vipPoints; set => SetProperty(ref _vipPoints, value); }

        string _result;
        public string Result { get => _result; set => SetProperty(ref _result, value); }
    }
}
