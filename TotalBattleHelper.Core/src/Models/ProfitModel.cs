/*
 * Works out how many of a chosen unit are needed to beat one squad, what it costs in losses,
 * leadership and revival gold, and formats the results. The constructor does everything in a fixed
 * order: it reads the first two creatures, parses valor, chooses the type to bring, then calls
 * SetUnitValues, which supplies the unit stats and modifiers that the formulas need. A locked app
 * with a squad above level 25 still computes every number but shows dashes.
 */
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TotalBattleHelper.Core.Models
{
    public class ProfitModel : MvxViewModel
    {
        private readonly IMvxTextProvider _textProvider;
        /// <summary>
        /// Set by SetUnitValues. The constructor reads its Leadership and revival cost only after
        /// that call.
        /// </summary>
        private UnitMod unitMod;

        // Properties
        public long Health_1 { get; set; }

        public long Damage_1 { get; set; }

        public long Health_2 { get; set; }

        public long Damage_2 { get; set; }

        public long Damage { get; set; }

        public long Health { get; set; }

        public long Valor { get; set; }

        public long MinArmySize { get; set; }

        public long LossesNoInitiative { get; set; }

        public long LossesYesInitiative { get; set; }

        public long LeadershipRequired { get; set; }

        public long GoldToRevive { get; set; }

        public string UnitTypeToBring { get; set; }

        public string UnitTypeToBringText { get; set; }

        public double Multiplier { get; set; }

        public double HealthX { get; set; }

        public double StrengthX { get; set; }

        public double AverageDamageReceivedPerValor { get; set; }
        
        public double ValorPerGoldFactor { get; set; }

        // String properties
        public string Icon { get; set; }

        public string Name { get; set; }

        public string MinArmySizeText { get; set; }

        public string LeadershipRequiredText { get; set; }

        public string ValorPerGoldFactorText { get; set; }

        public string MinLosses { get; set; }

        public string MaxLosses { get; set; }

        public string Level { get; set; }

        public bool IsDisabled { get; set; }

        public Color BackgroundColor { get; set; }

        public ProfitModel(SquadModel squad, List<UnitMod> units, IMvxTextProvider textProvider)
        {
            _textProvider = textProvider;
            Icon = squad.Icon;
            Name = squad.NameText;
            Level = squad.Level.ToString();
            IsDisabled = !SettingsService.IsUnlockedApp && squad.Level > 25;

            var mainCreature = squad.Creatures[0];
            // A squad with one creature gives zero health and damage for the second slot.
            var secondCreature = squad.Creatures.Count > 1 ? squad.Creatures[1] : null;

            Health_1 = mainCreature.Count * mainCreature.Health;
            Damage_1 = mainCreature.Count * mainCreature.Strength;
            Health_2 = secondCreature != null ? secondCreature.Count * secondCreature.Health : 0;
            Damage_2 = secondCreature != null ? secondCreature.Count * secondCreature.Strength : 0;
            Valor = GetValorPointsInt(squad.ValorPoints);
            UnitTypeToBring = squad.Main;
            UnitTypeToBringText = IsDisabled ? "-" : GetUnitTypeToBringText();

            SetUnitValues(units);

            // Damage taken before striking: both creatures' damage, with the second raised by
            // SecondEnemyBonus percent, divided by the unit's modified health and truncated. For
            // example, 300, 100, 50%, Health 20, HealthX 0.5 gives (300+150)/30 = 15, and the next
            // line, which uses only the second creature, gives 150/30 = 5.
            LossesNoInitiative = (long)((Damage_1 + Damage_2 * (1 + squad.SecondEnemyBonus / 100d)) / (Health * (HealthX + 1)));
            LossesYesInitiative = (long)((Damage_2 * (1 + squad.SecondEnemyBonus / 100d)) / (Health * (HealthX + 1)));

            // Units needed to kill the first creature with modified strength, plus those lost
            // before striking. For example, Health_1 1000, Damage 10, Multiplier 1, StrengthX 0
            // gives 1000/20 = 50, and adding 15 gives 65.
            MinArmySize = (long)Math.Ceiling((Health_1 / (Damage * (Multiplier + StrengthX + 1))) + LossesNoInitiative);

            LeadershipRequired = MinArmySize * unitMod.Unit.Leadership;
            // Revives the average of the two loss cases: with 15 and 5 and a cost of 40, this
            // gives 10 × 40 = 400.
            GoldToRevive = (long)Math.Ceiling(((LossesNoInitiative + LossesYesInitiative) / 2d) * unitMod.Unit.RevivalCostAfterAnAttack);

            // The sum is halved in long arithmetic before the double division, so an odd sum drops
            // its half: 301/2 = 150.
            AverageDamageReceivedPerValor = (double)((Damage_1 + Damage_2 + Damage_2) / 2) / Valor;
            // If GoldToRevive is 0, this floating division gives infinity, or NaN when Valor is
            // also 0, rather than throwing.
            ValorPerGoldFactor = Math.Round((double)Valor / GoldToRevive, 1);

            // The method returns before SetBackgroundColor runs, so BackgroundColor keeps its
            // default.
            if (IsDisabled)
            {
                    MinLosses = MaxLosses = "-";
                    ValorPerGoldFactorText = LeadershipRequiredText = MinArmySizeText = "-";
                return;
            }

            MinArmySizeText = MinArmySize.ToString("N0");
            LeadershipRequiredText = LeadershipRequired.ToString("N0");
            ValorPerGoldFactorText = ValorPerGoldFactor.ToString();

            MinLosses = LossesYesInitiative.ToString("N0");
            MaxLosses = LossesNoInitiative.ToString("N0");

            SetBackgroundColor(squad);
        }

        /// <summary>
        /// Checks suffixes in the order K, M, B and reads a comma as a decimal point, so "1,5M"
        /// gives 1500000 and "12.5K" gives 12500. A failed parse leaves 0. A string with no suffix
        /// is parsed with the current culture.
        /// </summary>
        private long GetValorPointsInt(string valorPoints)
        {
            double result = 0d;
            if (valorPoints.Contains("K"))
            {
                Double.TryParse(valorPoints.Replace("K", string.Empty).Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return (long)(result * 1000);
            }
            else if (valorPoints.Contains("M"))
            {
                Double.TryParse(valorPoints.Replace("M", string.Empty).Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return (long)(result * 1000000);
            }
            else if (valorPoints.Contains("B"))
            {
                Double.TryParse(valorPoints.Replace("B", string.Empty).Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return (long)(result * 1000000000);
            }

            Double.TryParse(valorPoints, out result);
            return (long)result;
        }

        /// <summary>
        /// Maps the main type to the text key of a different type; for example, Ranged returns the
        /// Mounted2 text. Any other value returns an empty string.
        /// </summary>
        private string GetUnitTypeToBringText()
        {
            switch (UnitTypeToBring)
            {
                case "Mounted":
                    return _textProvider.GetText(string.Empty, string.Empty, "Melee2");
                case "Ranged":
                    return _textProvider.GetText(string.Empty, string.Empty, "Mounted2");
                case "Melee":
                    return _textProvider.GetText(string.Empty, string.Empty, "Ranged");
                case "Melee/Beast":
                    return _textProvider.GetText(string.Empty, string.Empty, "Melee2");
                default:
                    return string.Empty;
            }
        }

        private void SetUnitValues(List<UnitMod> units)
        {
            // Splitting on "/" lets "Melee/Beast" match a unit whose TroopType contains either
            // part. The first match in list order wins.
            var types = UnitTypeToBring.Split("/").ToList();
            unitMod = units.Where(x => types.Any(y => x.Unit.TroopType.Contains(y))).FirstOrDefault();

            // Type names not listed here leave Multiplier at 0.
            switch (UnitTypeToBring)
            {
                case "Mounted":
                    Multiplier = unitMod.Unit.MountedBonus;
                    break;
                case "Ranged":
                    Multiplier = unitMod.Unit.RangedBonus;
                    break;
                case "Melee":
                    Multiplier = unitMod.Unit.MeleeBonus;
                    break;
                case "Melee/Beast":
                    Multiplier = unitMod.Unit.BeastsBonus;
                    break;
            }

            Health = unitMod.Unit.Health;
            Damage = unitMod.Unit.Strength;
            HealthX = unitMod.HealthMod;
            StrengthX = unitMod.StrengthMod;
        }

        private void SetBackgroundColor(SquadModel squad)
        {
            // Squads whose main and support types are equal get an opaque colour. All others get a
            // fully transparent background.
            if (squad.Main == squad.Support)
            {
                BackgroundColor = Color.FromArgb(32, 169, 32);
            }
            else
            {
                BackgroundColor = Color.FromArgb(0, 0, 0, 0);
            }
        }
    }
}
