/*
 * A selectable option with a name and an integer value. Changes to IsSelected raise
 * property-change notifications, so bound views update.
 */
using MvvmCross.ViewModels;

namespace TotalBattleHelper.Core.Models
{
    public class RadioModel : MvxViewModel
    {
        private bool _isSelected;
        
        public string Name { get; set; }

        public int Value { get; set; }

        public RadioModel(string name, int value, bool isSelected = false)
        {
            Name = name;
            Value = value;
            IsSelected = isSelected;
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        /// <summary>
        /// Returning Name makes controls that show items through ToString display the option's
        /// name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
