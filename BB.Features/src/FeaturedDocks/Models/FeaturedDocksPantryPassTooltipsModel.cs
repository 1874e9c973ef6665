using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Utils;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// The pantry pass tooltips of the chef dock item, in the order of their target times.
    /// </summary>
    public class FeaturedDocksPantryPassTooltipsModel
    {
        public readonly List<ChefPantryPassTooltipModel> TooltipsToShow;

        public FeaturedDocksPantryPassTooltipsModel(List<ChefPantryPassTooltipModel> tooltipsToShow)
        {
            TooltipsToShow = tooltipsToShow;
        }

        /// <summary>
        /// The pass whose tooltip is showing now (still to be shown, its target time reached and its
        /// showing time not over), or null.
        /// </summary>
        public string CurrentTooltipPantryPassId => TooltipsToShow
            .FirstOrDefault(t => t.ShouldShow && t.TargetTime <= Time.Now && Time.Now < t.TargetTime.AddMilliseconds(t.DurationMs))
            ?.Id;
    }
}
