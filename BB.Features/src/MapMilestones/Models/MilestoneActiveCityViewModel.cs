/*
 * Represents a city entry with stars and a title path, which reports clicks as its city id.
 */
using System;

namespace BB.Features.MapMilestones.Models
{
    public class MilestoneActiveCityViewModel : MilestoneCityViewModel
    {
        public readonly int CityId;
        public readonly int Stars;
        public readonly string TitlePath;

        /// <summary>
        /// The empty default handler lets RaiseClicked invoke the event safely when there are no
        /// subscribers.
        /// </summary>
        public event Action<int> OpenCityClicked = a => { };

        public MilestoneActiveCityViewModel(int stars, string titlePath, bool showStars, int cityId) : base(showStars)
        {
            Stars = stars;
            TitlePath = titlePath;
            CityId = cityId;
        }

        public void RaiseClicked()
        {
            OpenCityClicked(CityId);
        }
    }
}
