/*
 * Tip payload shapes: a tip dish with promo, special-dish banner and missing ingredients; the tip
 * itself, with show duration and points to target; and mission bingo progress. ChefTipDto is
 * internal, while the other types here are public.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefTipDishDto
    {
        public int id;
        public string name;
        public int reward;
        public bool wasCooked;
        public bool isFeatured;
        /// <summary>
        /// state is kept as a raw string, and promo and special are nested objects that a reader
        /// has to check for null before use.
        /// </summary>
        public string state;
        public ChefTipDishPromoDto promo;
        public ChefTipSpecialDishDto special;
        /// <summary>
        /// One entry per ingredient still needed, each giving missingAmount alongside amountToCook.
        /// </summary>
        public ChefTipMissingIngredientDto[] missingIngredients;
    }

    public class ChefTipDishPromoDto
    {
        public int percent;
        public int originalReward;
        public long endTime;
        public int ruleId;
    }

    internal class ChefTipDto
    {
        public string type;
        public int startFrom;
        public int percent;
        public int showDurationMs;
        public int pointsToTarget;
    }

    public class ChefTipMissingIngredientDto
    {
        public int id;
        public int restaurantId;
        public int missingAmount;
        public int amountToCook;
        public bool isTradable;
        public bool isFeatured;
        public string signatureState;
        public bool isSpecial;
        public int rarity;
    }

    public class ChefTipMissionDto
    {
        public int totalBingoCount;
        /// <summary>
        /// Current and previous bingo counts arrive side by side, so the two can be compared to
        /// find progress between tips.
        /// </summary>
        public int currentBingoCount;
        public int previousBingoCount;
        public long nextMissionStartTime;
        public string previousTipType;
        public int missionNumber;
    }

    public class ChefTipSpecialDishDto
    {
        public long endTime;
        public StyleUiDto dishBanner;
    }
}
