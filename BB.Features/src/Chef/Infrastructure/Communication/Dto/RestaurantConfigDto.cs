/*
 * Restaurant configuration: ingredients, categories, category sets, the special dish, and a
 * nullable end time as a raw long.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class RestaurantConfigDto
    {
        public int id;
        public string name;
        public IngredientConfigDto[] ingredients;
        public CategoryConfigDto[] categories;
        public CategorySetConfigDto[] categorySets;
        public SpecialDishConfigDto specialDish;
        public long? endTime;
    }
}
