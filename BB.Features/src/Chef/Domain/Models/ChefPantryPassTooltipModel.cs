using System;

namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// A pantry pass tooltip of the chef dock item: the pass, its end, the time the tooltip shows
    /// from and for how long; ShouldShow is cleared when a scene hides the tooltips.
    /// </summary>
    public class ChefPantryPassTooltipModel
    {
        public readonly string Id;
        public readonly DateTime EndTime;
        public readonly DateTime TargetTime;
        public readonly int DurationMs;
        public bool ShouldShow = true;

        public ChefPantryPassTooltipModel(string id, DateTime endTime, DateTime targetTime, int durationMs)
        {
            Id = id;
            EndTime = endTime;
            TargetTime = targetTime;
            DurationMs = durationMs;
        }
    }
}
