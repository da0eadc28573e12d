/*
 * Adds an icon string to a VipPointsModel and inherits its value and count handling unchanged.
 */
namespace TotalBattleHelper.Core.Models
{
    public class TarModel : VipPointsModel
    {
        public string Icon { get; set; }

        public TarModel(string icon, long value, long count) : base(value, count)
        {
            Icon = icon;
        }
    }
}
