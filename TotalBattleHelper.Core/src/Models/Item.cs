/*
 * Plain data holder for one item: integer id and level plus name, icon, description and background
 * strings.
 */
namespace TotalBattleHelper.Core.Models
{
    public class Item
    {
        public int Id { get; set; }

        public int Level { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Description { get; set; }

        public string Background { get; set; }
    }
}
