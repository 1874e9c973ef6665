/*
 * User's state for one category: a cook state string, completion, unlock and visibility flags,
 * dishes and rewards. The known cook-state values are kept as constants.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class UserCategoryDto
    {
        public const string ReadyToCookState = "ready_to_cook";
        public const string JustReadyToCookState = "just_ready_to_cook";
        public const string AlmostReadyToCookState = "almost_ready_to_cook";
        public const string NotReadyToCookState = "not_ready_to_cook";
        public const string LockedState = "locked";
        
        public int id;
        public int highlightedDishId;
        /// <summary>
        /// Raw string. Compared against the constants above with ==, the match is ordinal and
        /// case-sensitive.
        /// </summary>
        public string cookState;
        public bool isCompleted;
        public UserDishDto[] dishes;
        public bool hasPromo;
        public bool unlocked;
        public bool visible;
        public RewardDto[] rewards;
    }
}
