/*
 * Stamp card: the special dishes in the collection, its milestones, and the current progress
 * toward them.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards
{
    internal class ChefSpecialDishStampCardDto
    {
        public ChefSpecialDishDto[] specialDishCollection;
        public ChefSpecialDishMilestoneDto[] milestones;
        public int currentProgress;
    }
}
