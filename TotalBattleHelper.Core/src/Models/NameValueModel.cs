/*
 * Pairs a display name with a string value, both set by the constructor and still writable
 * afterwards.
 */
namespace TotalBattleHelper.Core.Models
{
    public class NameValueModel
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public NameValueModel(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
