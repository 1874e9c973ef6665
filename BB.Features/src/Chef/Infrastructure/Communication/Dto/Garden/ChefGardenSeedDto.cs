/*
 * Seed that grows an ingredient, unlocked from a category, with the watering count it needs.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGardenSeedDto
    {
        public int ingredientId;
        public string name;
        public int openFromCategoryId;
        public int wateringCount;
    }
}
