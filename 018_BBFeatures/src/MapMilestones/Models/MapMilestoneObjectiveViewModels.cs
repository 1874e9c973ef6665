using BB.Features.MapMilestones.Popups;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones.Models
{
    public class MilestoneCityViewModel : CityStarsViewModelBase
    {
        protected MilestoneCityViewModel(bool showStars)
        {
            ShowStars = showStars;
        }
        
        public readonly bool ShowStars;
    }

    public class ComingSoonCityViewModel : MilestoneCityViewModel
    {
        public ComingSoonCityViewModel(bool showStars) : base(showStars)
        {
        }
    }
}
