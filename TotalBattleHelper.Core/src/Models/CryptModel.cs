/*
 * Builds a displayable crypt from its JSON entry and folds the level into the name, with Items
 * starting empty for the caller to fill.
 */
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace TotalBattleHelper.Core.Models
{
    public class CryptModel : MvxViewModel
    {
        #region Properties

        public string Name { get; set; }
        public string Icon { get; set; }
        public string Background { get; set; }
        public int Level { get; set; }
        public Enums.CryptType CryptType { get; set; }
        public List<ItemModel> Items { get; set; }
        #endregion

        public CryptModel(Crypt jsonModel)
        {
            // For level 10, Name becomes "Lvl. 10 " followed by the crypt name; the raw name is
            // not kept separately.
            Name = $"Lvl. {jsonModel.Level} {jsonModel.Name}";
            Icon = jsonModel.Icon;
            CryptType = jsonModel.Type;
            Level = jsonModel.Level;
            Background = jsonModel.Background;
            Items = new List<ItemModel>();
        }
    }
}
