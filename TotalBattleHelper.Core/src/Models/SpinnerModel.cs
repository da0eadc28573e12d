/*
 * Pairs a display name, stored as FullName, with a value of any type T.
 */
namespace TotalBattleHelper.Core.Models
{
    public class SpinnerModel<T>
    {
        public string FullName { get; set; }

        public T Value { get; set; }

        public SpinnerModel(string name, T value)
        {
            FullName = name;
            Value = value;
        }
    }
}
