/*
 * Garden spot: state string, unlocking category, planted ingredient and the waterings done so far.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGardenSpotDto
    {
        public int id;
        public string state;
        public int openFromCategoryId;
        public int ingredientId;
        public int currentWateringCount;
    }
}
