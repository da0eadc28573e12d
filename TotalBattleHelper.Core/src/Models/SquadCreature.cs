/*
 * Links a creature Id to how many of that creature a squad or citadel holds.
 */
namespace TotalBattleHelper.Core.Models
{
    public class SquadCreature
    {
        public int Id { get; set; }

        public int Count { get; set; }
    }
}
