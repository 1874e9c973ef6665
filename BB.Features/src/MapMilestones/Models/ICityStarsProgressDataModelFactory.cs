/*
 * Builds city stars progress data models from progress info, either with or without stars.
 */
namespace BB.Features.MapMilestones.Models
{
    public interface ICityStarsProgressDataModelFactory
	{
        CityStarsProgressDataModel Create(MapMilestoneProgressInfo info);
        CityStarsProgressDataModel CreateWithStars(MapMilestoneProgressInfo info);
	}
}
