/*
 * Defines the shared base type for strip entries, plus a single separator instance that the strip
 * reuses for every gap.
 */
namespace BB.Features.MapMilestones.Models
{
    public class CityStarsViewModelBase
    {
        protected CityStarsViewModelBase()
        {
        }
    }

    public class CityStarsSeparatorViewModel : CityStarsViewModelBase
    {
        private CityStarsSeparatorViewModel()
        {
        }

        public static readonly CityStarsSeparatorViewModel Instance = new CityStarsSeparatorViewModel();
    }
}
