/*
 * Holds one level number and its integer production amount.
 */
namespace TotalBattleHelper.Core.Models
{
    public class ProductionLevelModel
    {
        public int Level { get; set; }

        public int Production { get; set; }
    }
}
