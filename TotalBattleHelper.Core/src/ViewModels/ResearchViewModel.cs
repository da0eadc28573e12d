/*
 * Shows the research entries of one category: Prepare receives the chosen entry and sets the title
 * from its name, then Initialize loads the entries for its key value and wraps each in a
 * ResearchModel. MvvmCross calls Prepare before Initialize, so researchType is set by the time it
 * is read.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.ViewModels
{
    public class ResearchViewModel : BaseViewModel, IMvxViewModel<Models.NameValueModel>
    {
        #region Backing fields

        /// <summary>
        /// Null until Prepare runs; Initialize dereferences it.
        /// </summary>
        Models.NameValueModel researchType;
        private MvxObservableCollection<Models.ResearchModel> _research;

        #endregion

        #region Constructors

        public ResearchViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Lifecycle

        public override async Task Initialize()
        {
            await base.Initialize();

            // Research is replaced as a whole, and SetProperty raises the change for bound views.
            Research = new MvxObservableCollection<Models.ResearchModel>(
                Common.GetResearch(researchType.Value).Select(x => new Models.ResearchModel(x)));
        }

        public void Prepare(Models.NameValueModel parameter)
        {
            researchType = parameter;
            Title = researchType.Name;
        }

        public MvxObservableCollection<Models.ResearchModel> Research
        {
            get => _research;
            set => SetProperty(ref _research, value);
        }

        #endregion
    }
}
