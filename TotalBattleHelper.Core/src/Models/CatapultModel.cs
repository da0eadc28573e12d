/*
 * Plain data holder for one catapult's display name, strength and bonus, with no behavior of its
 * own.
 */
using TotalBattleHelper.Core.Services;

namespace TotalBattleHelper.Core.Models
{
    public class CatapultModel
    {
        #region Properties

        public string FullName { get; set; }
        public long Strength { get; set; }
        public double Bonus { get; set; }
        #endregion
    }
}
