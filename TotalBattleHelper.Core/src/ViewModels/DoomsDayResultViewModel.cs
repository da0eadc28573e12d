/*
 * Splits a list of doomsday result entries, received as the navigation parameter, into troop,
 * mercenary and monster lists for display. Each list has a visibility flag that is true when the
 * list has entries.
 */
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Navigation;
using Microsoft.Extensions.Logging;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    /// <summary>
    /// Dooms Day Result View Model
    /// </summary>
    public class DoomsDayResultViewModel : BaseViewModel, IMvxViewModel<List<DoomsDayResultModel>>
    {
        #region Properties

        public List<DoomsDayResultModel> Troops { get; set; }

        public List<DoomsDayResultModel> Mercenaries { get; set; }

        public List<DoomsDayResultModel> Monsters { get; set; }

        /// <summary>
        /// These flags call Any on the lists directly, so they fail if read before Prepare has
        /// filled them.
        /// </summary>
        public bool IsTroopsVisible => Troops.Any();

        public bool IsMercenariesVisible => Mercenaries.Any();

        public bool IsMonstersVisible => Monsters.Any();
        #endregion

        #region Constructors

        public DoomsDayResultViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Troops takes specialists or guardsmen that are not mercenaries. An entry can land in
        /// more than one list, for example a non-mercenary specialist that is also a monster, and
        /// an entry with none of the flags lands in no list.
        /// </summary>
        public void Prepare(List<DoomsDayResultModel> parameter)
        {
            Troops = parameter.Where(x => (x.IsSpecialist || x.IsGuardsman) && !x.IsMercenary).ToList();
            Mercenaries = parameter.Where(x => x.IsMercenary).ToList();
            Monsters = parameter.Where(x => x.IsMonster).ToList();
        }
        #endregion
    }
}
