/*
 * User's progress in one restaurant, held in ChefResponseDtoBase.restaurant. It covers completion,
 * tutorial steps, owned ingredients, categories with their dishes, order tickets, rewards, the
 * special dish, recompletion, the stamp card and UI flags.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class UserRestaurantDto
    {
        public int id;
        public int completionProgress;
        public bool isCompleted;
        /// <summary>
        /// Uses the domain enum ChefCompletionState directly, unlike the string cookState fields on
        /// categories and dishes.
        /// </summary>
        public ChefCompletionState completionState;
        public string[] tutorialSteps;
        public UserIngredientDto[] ingredients;
        public UserCategoryDto[] categories;
        public OrderTicketDto[] orderTickets;
        public RewardDto[] rewards;
        public UserSpecialDishDto specialDish;
        public RestaurantRecompletionDto recompletion;
        public int latestUnlockedCategoryId;
        public ChefChestInfoDto rulesChestSlideConfig;
        public ChefSpecialDishStampCardDto specialDishStampCard;
        public bool shouldShowCookMultipleTimes;
        public bool shouldShowSpecialFeatureAreaTooltip;
        public bool isSpecialDishCharactersEnabled;
    }
}
