/*
 * Holds an id, a label and a checked flag for one selectable option. It is unchecked by default,
 * and changes raise no notifications.
 */
namespace TotalBattleHelper.Core.Models
{
    public class CheckBoxModel
    {
        #region Properties

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }

        #endregion

        public CheckBoxModel(int id, string name, bool isChecked = false)
        {
            Id = id;
            Name = name;
            IsChecked = isChecked;
        }
    }
}
