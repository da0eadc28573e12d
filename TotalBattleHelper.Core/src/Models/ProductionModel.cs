/*
 * Groups resource types with a list of production amounts by level.
 */
using System.Collections.Generic;

namespace TotalBattleHelper.Core.Models
{
    public class ProductionModel
    {
        public List<Enums.ResourceType> Types { get; set; }

        public List<ProductionLevelModel> Levels { get; set; }
    }
}
