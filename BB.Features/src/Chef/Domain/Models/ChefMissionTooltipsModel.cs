/*
 * Decides whether the basket chase tooltip should show: it uses the flag given at construction,
 * switched off once MissionAfterTutorialTooltipShown is set.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefMissionTooltipsModel
    {
        private readonly bool _shouldShowBasketChaseTooltip;

        public ChefMissionTooltipsModel(bool shouldShowBasketChaseTooltip)
        {
            _shouldShowBasketChaseTooltip = shouldShowBasketChaseTooltip;
        }

        /// <summary>
        /// The getter is private, so outside code can only set this flag.
        /// </summary>
        public bool MissionAfterTutorialTooltipShown { private get; set; }

        public bool ShouldShowBasketChaseTooltip => _shouldShowBasketChaseTooltip && !MissionAfterTutorialTooltipShown;
    }
}
