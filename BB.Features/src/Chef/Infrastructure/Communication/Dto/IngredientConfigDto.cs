/*
 * Static ingredient config: rarity, tradability, the ids of dishes using it, special state, a
 * nullable minimum category id and a signature state string.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class IngredientConfigDto
    {
        public int id;
        public string name;
        public string description;
        public RewardRarity rarity;
        public bool isTradable;
        public int[] dishesIds;
        public IngredientSpecialStateType specialState;
        public int? minCategoryId;
        public string signatureState;
    }
}
