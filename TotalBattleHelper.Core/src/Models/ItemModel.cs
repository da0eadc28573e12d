/*
 * Copy of an Item that takes each of its six fields once in the constructor, so later changes to
 * the source Item do not show up here.
 */
namespace TotalBattleHelper.Core.Models
{
    public class ItemModel
    {
        public int Id { get; set; }

        public int Level { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Description { get; set; }

        public string Background { get; set; }

        public ItemModel(Item itemJson)
        {
            Id = itemJson.Id;
            Level = itemJson.Level;
            Name = itemJson.Name;
            Icon = itemJson.Icon;
            Description = itemJson.Description;
            Background = itemJson.Background;
        }
    }
}
