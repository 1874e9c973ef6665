/*
 * Static dish configuration: display text, sort order, featured flag, and each ingredient with the
 * amount needed to cook.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class DishConfigDto
    {
        public int id;
        public string description;
        public string name;
        public int order;
        public bool isFeatured;
        public DishIngredientDto[] ingredients;
    }
}
