/*
 * A milestone city view model subtype that adds no behaviour of its own.
 */
using BB.Features.MapMilestones.Popups;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones.Models
{

    public class ComingSoonCityViewModel : MilestoneCityViewModel
    {
        /// <summary>
        /// Passes showStars unchanged to the base constructor.
        /// </summary>
        public ComingSoonCityViewModel(bool showStars) : base(showStars)
        {
        }
    }
}
