/*
 * Pairs a value with a count, and only Count raises change notifications. StringValue is formatted
 * from Value once in the constructor, so setting Value later leaves StringValue unchanged.
 */
using MvvmCross.ViewModels;

namespace TotalBattleHelper.Core.Models
{
    public class VipPointsModel : MvxViewModel
    {
        long _count;

        public string StringValue { get; set; }

        public long Value { get; set; }

        public long Count
        {
            get
            {
                return _count;
            }

            set
            {
                SetProperty(ref _count, value);
            }
        }

        public VipPointsModel(long value, long count)
        {
            this.Value = value;
            this.StringValue = value.ToNumberString();
            Count = count;
        }
    }
}
