/*
 * Copies a citadel's fields from its parsed JSON model and puts the level in front of the display
 * captions. Creatures starts as an empty list for callers to fill. The properties raise no change
 * notifications even though the class derives from the view-model base.
 */
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace TotalBattleHelper.Core.Models
{
    public class CitadelModel : MvxViewModel
    {
        #region Properties

        public string FullName { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Experience { get; set; }
        public string ValorPoints { get; set; }
        public string Vulnerability { get; set; }
        public string MasterCoins { get; set; }

        public string LevelText { get; set; }
        public int Level { get; set; }
        public List<CreatureModel> Creatures { get; set; }
        #endregion

        public CitadelModel(Citadel jsonModel)
        {
            Name = jsonModel.Name;
            Icon = jsonModel.Icon;
            Experience = jsonModel.Experience;
            ValorPoints = jsonModel.ValorPoints;
            Level = jsonModel.Level;
            Vulnerability = jsonModel.Vulnerability;
            MasterCoins = jsonModel.MasterCoins;

            // For Level 5 and Name "X", LevelText is "Lvl. 5 " with a trailing space, and FullName
            // is "Lvl. 5 X".
            LevelText = $"Lvl. {Level} ";
            FullName = $"Lvl. {Level} {Name}";
            Creatures = new List<CreatureModel>();
        }
    }
}
