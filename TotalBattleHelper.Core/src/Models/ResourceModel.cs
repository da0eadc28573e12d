/*
 * Describes one resource by icon, display name and resource type.
 */
namespace TotalBattleHelper.Core.Models
{
    public class ResourceModel
    {
        public string Icon { get; set; }

        public string Name { get; set; }

        public Enums.ResourceType Type { get; set; }
    }
}
