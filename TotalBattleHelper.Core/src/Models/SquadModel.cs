/*
 * Display model built from a Squad. It copies the squad's fields, builds a level label and a name
 * with the level in front, and starts with an empty list of creatures.
 */
using MvvmCross.ViewModels;
using System.Collections.Generic;
using TotalBattleHelper.Core;

namespace TotalBattleHelper.Core.Models
{
    public class SquadModel : MvxViewModel
    {
        public string Name { get; set; }

        public string NameText { get; set; }

        public string Icon { get; set; }

        public string Experience { get; set; }

        public string ValorPoints { get; set; }

        public string Vulnerability { get; set; }

        public string Main { get; set; }

        public string Support { get; set; }

        public string LevelText { get; set; }

        public int SecondEnemyBonus { get; set; }

        public int Level { get; set; }

        public Enums.SquadType Type { get; set; }

        public List<CreatureModel> Creatures { get; set; }

        public SquadModel(Squad jsonModel)
        {
            Name = jsonModel.Name;
            Icon = jsonModel.Icon;
            Experience = jsonModel.Experience;
            ValorPoints = jsonModel.ValorPoints;
            Level = jsonModel.Level;
            Vulnerability = jsonModel.Vulnerability;
            Main = jsonModel.Main;
            Support = jsonModel.Support;
            SecondEnemyBonus = jsonModel.SecondEnemyBonus;
            // The trailing space lets NameText be a plain concatenation: level 5 with name Orcs
            // gives "Lvl. 5 Orcs".
            LevelText = $"Lvl. {Level} ";
            Type = jsonModel.Type;
            NameText = LevelText + Name;
            // The Squad's creature entries are not converted here, so the caller must fill this
            // list. ProfitModel reads Creatures[0], so the list needs at least one entry before a
            // ProfitModel is built from it.
            Creatures = new List<CreatureModel>();
        }
    }
}
