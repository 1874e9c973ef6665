/*
 * Holds one settable flag, true at start, for whether mission progress should still be shown.
 */
namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockIconInfoProvider : IChefDockIconInfoProvider
    {
        public bool ShouldShowMissionProgression { get; set; } = true;
    }
}
