/*
 * Combines a creature's fixed stats from its JSON entry with the unit count from a squad entry,
 * giving one bindable item. Only IsHeroicSquad raises change notifications, so it is the one field
 * a view can toggle and see refreshed; the rest are set once in the constructor.
 */
using MvvmCross.ViewModels;
using System;

namespace TotalBattleHelper.Core.Models
{
    public class CreatureModel : MvxViewModel
    {
        private bool _isHeroicSquad;
        #region Properties

        public int Id { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Bonuses { get; set; }
        public string Type { get; set; }
        public string Tier { get; set; }
        public long Strength { get; set; }
        public long Health { get; set; }
        public long Count { get; set; }
        public int Leadership { get; set; }
        public int Initiative { get; set; }
        public double MeleeBonus { get; set; }
        public double RangedBonus { get; set; }
        public double MountedBonus { get; set; }
        public double FlyingBonus { get; set; }
        public bool IsHeroicSquad
        {
            get => _isHeroicSquad;
            set => SetProperty(ref _isHeroicSquad, value);
        }
        #endregion

        /// <summary>
        /// Both JSON models must be non-null. Every stat comes from the creature entry, and only
        /// Count is read from the squad entry. The heroic flag defaults to false.
        /// </summary>
        public CreatureModel(Creature creatureJsonModel, SquadCreature squadCreatureJsonModel, bool isHeroicSquad = false)
        {
            Id = creatureJsonModel.Id;
            Name = creatureJsonModel.Name;
            Bonuses = creatureJsonModel.Bonuses;
            Type = creatureJsonModel.Type;
            Tier = creatureJsonModel.Tier;
            Strength = creatureJsonModel.Strength;
            Health = creatureJsonModel.Health;

            Leadership = creatureJsonModel.Leadership;
            Initiative = creatureJsonModel.Initiative;
            MeleeBonus = creatureJsonModel.MeleeBonus;
            RangedBonus = creatureJsonModel.RangedBonus;
            MountedBonus = creatureJsonModel.MountedBonus;
            FlyingBonus = creatureJsonModel.FlyingBonus;

            Icon = creatureJsonModel.Icon;
            // Because the count comes from the squad entry, the same creature can appear with
            // different counts in different squads.
            Count = squadCreatureJsonModel.Count;
            IsHeroicSquad = isHeroicSquad;
        }
    }
}
