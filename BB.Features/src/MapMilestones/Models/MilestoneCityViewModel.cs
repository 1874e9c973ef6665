/*
 * Base city entry that records whether its stars are shown.
 */
namespace BB.Features.MapMilestones.Models
{
    public class MilestoneCityViewModel : CityStarsViewModelBase
    {
        public readonly bool ShowStars;
        public MilestoneCityViewModel(bool showStars)
        {
            ShowStars = showStars;
        }
    }
}
