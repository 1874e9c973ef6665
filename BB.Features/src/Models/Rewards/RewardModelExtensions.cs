/*
 * Predicates that classify a RewardModel by its Type, its Event, or both, and by what a reward
 * container holds. Small checks are composed into broader ones such as IsAlbumReward,
 * IsAnyChefCompletion and IsAnyChefReward. The Contains checks require Type RewardContainer before
 * they read Options.Rewards. They look only one level down, so rewards inside nested containers
 * are not seen. Every method dereferences the model itself, so a null model throws.
 */
using System.Linq;
using BB.Features.Boosts.Models;
using BB.Features.PlayerTournament.Common;

namespace BB.Features.Models.Rewards
{
    public static class RewardModelExtensions
    {
        /// <summary>
        /// True for a sticker reward, or for a set or whole-album completion event.
        /// </summary>
        public static bool IsAlbumReward(this RewardModel @this)
        {
            return @this.IsAlbumSticker() || @this.IsAnyAlbumCompletion();
        }

        public static bool IsAlbumSticker(this RewardModel @this)
        {
            return @this.Type == RewardType.AlbumSticker;
        }

        public static bool IsAnyAlbumCompletion(this RewardModel @this)
        {
            return @this.IsAlbumSetCompletion() || @this.IsAlbumCompletion();
        }

        public static bool IsAlbumSetCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.AlbumSetCompleted;
        }

        public static bool IsAlbumCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.AlbumCompleted;
        }

        /// <summary>
        /// The &amp;&amp; short-circuit reads Options only for containers; a container needs
        /// non-null Options and Rewards, and only its direct children are tested.
        /// </summary>
        public static bool ContainsAlbumSticker(this RewardModel @this)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsAlbumSticker());
        }

        public static bool IsChefIngredient(this RewardModel @this)
        {
            return @this.Type == RewardType.ChefIngredient;
        }

        public static bool ContainsChefIngredient(this RewardModel @this)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsChefIngredient());
        }

        public static bool ContainsShuffle(this RewardModel @this)
        {
            // Reads the container's own IngredientShufflesAmount, not its children, and any
            // positive count makes this true.
            return @this.Type == RewardType.RewardContainer && @this.Options.IngredientShufflesAmount > 0;
        }

        public static bool IsPantryPass(this RewardModel @this)
        {
            return @this.Type == RewardType.PantryPass;
        }

        /// <summary>
        /// Both the event and the type must match, and either alone gives false.
        /// </summary>
        public static bool IsPantryPassBenefitReady(this RewardModel @this)
        {
            return @this.Event == RewardEvent.PantryPassBenefitReady && @this.Type == RewardType.PantryPassBenefit;
        }

        public static bool ContainsPantryPass(this RewardModel @this)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsPantryPass());
        }

        /// <summary>
        /// Needs both the ChefTierLevelUp event and type, while the mid-tier gift and tier progress
        /// checks below test the event only.
        /// </summary>
        public static bool IsChefTierLevelUp(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefTierLevelUp && @this.Type == RewardType.ChefTierLevelUp;
        }

        public static bool IsChefMidTierGift(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefMidTierGift;
        }

        public static bool IsChefTierProgress(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefTierProgress;
        }

        public static bool IsChefCategoryCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefCategoryCompleted;
        }

        public static bool IsChefSecretCategoryCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefSecretCategoryCompleted;
        }
        
        public static bool IsChefCategorySetCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefCategorySetCompleted;
        }
        
        public static bool IsChefCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefRestaurantCompleted;
        }
        
        public static bool IsChefRecompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefRestaurantRecompleted;
        }
        
        public static bool IsChefDishCookedReward(this RewardModel @this)
        {
            return @this.Event == RewardEvent.ChefDishCooked;
        }

        /// <summary>
        /// Covers restaurant completion, recompletion and secret category completion; plain
        /// category and category set completions are not included.
        /// </summary>
        public static bool IsAnyChefCompletion(this RewardModel @this)
        {
            return @this.IsChefCompletion() ||
                   @this.IsChefRecompletion() ||
                   @this.IsChefSecretCategoryCompletion();
        }

        /// <summary>
        /// Union of the chef checks: completions, ingredients, pantry passes and benefits, starter
        /// packs and tier rewards, with containers counted when a direct child matches. Dish-cooked
        /// rewards, garden boosts and plain category completions are not part of it.
        /// </summary>
        public static bool IsAnyChefReward(this RewardModel @this)
        {
            return @this.IsAnyChefCompletion() ||
                   @this.IsChefIngredient() ||
                   @this.ContainsChefIngredient() ||
                   @this.IsPantryPass() ||
                   @this.IsPantryPassBenefitReady() ||
                   @this.ContainsPantryPass() ||
                   @this.IsChefStarterPack() ||
                   @this.ContainsChefStarterPack() ||
                   @this.IsAnyChefTierReward();
        }

        public static bool IsAnyChefTierReward(this RewardModel @this)
        {
            return @this.IsChefTierLevelUp() ||
                   @this.IsChefMidTierGift() ||
                   @this.IsChefTierProgress();
        }

        public static bool IsPlayerTournamentPoints(this RewardModel @this)
        {
            return @this.Type == RewardType.PlayerTournamentPoints;
        }
        
        /// <summary>
        /// Options.PlayerTournament must be non-null whenever the type is PlayerTournamentPoints;
        /// other types stop at the first test.
        /// </summary>
        public static bool IsPlayerTournamentBingoInflowPoints(this RewardModel @this)
        {
            return @this.Type == RewardType.PlayerTournamentPoints && @this.Options.PlayerTournament.InflowType == TournamentInflowType.Bingos;
        }

        public static bool IsBecameParticipantTournament(this RewardModel @this)
        {
            return @this.Type == RewardType.BecameParticipantPlayerTournament;
        }

        /// <summary>
        /// Matches either of the two meta-challenge completion events.
        /// </summary>
        public static bool IsMetaChallengeCompletion(this RewardModel @this)
        {
            return @this.Event == RewardEvent.MetaChallengeCreditsComplete || @this.Event == RewardEvent.MetaChallengeComplete;
        }

        public static bool IsBoostReward(this RewardModel @this)
        {
            // Compares by number, not by name: the RewardType is cast to BoostType and counts as a
            // boost when BoostType defines the same underlying value, e.g. a RewardType of value
            // 12 matches only if some BoostType member is 12.
            return System.Enum.IsDefined(typeof(BoostType), (BoostType) @this.Type);
        }

        public static bool IsDoubleDiceRewardContainer(this RewardModel @this)
        {
            // Needs exactly one child, and that child must be a DoubleDiceBoost; two children,
            // even if both are double dice, give false.
            return @this.Type == RewardType.RewardContainer &&
                   @this.Options.Rewards.Length == 1 &&
                   @this.Options.Rewards.First().Type == RewardType.DoubleDiceBoost;
        }
        
        public static bool IsBlastRewards(this RewardModel @this)
        {
            return @this.Type == RewardType.BlastPoints;
        }
        
        public static bool IsChefStarterPack(this RewardModel @this)
        {
            return @this.Type == RewardType.ChefStarterPack;
        }

        public static bool ContainsChefStarterPack(this RewardModel @this)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsChefStarterPack());
        }

        public static bool IsChefGardenAutoWatering(this RewardModel @this)
        {
            return @this.Type == RewardType.ChefGardenAutoWateringBoost;
        }

        public static bool IsChefGardenWateringMultiplier(this RewardModel @this)
        {
            return @this.Type == RewardType.ChefGardenWateringMultiplierBoost;
        }

        public static bool IsChooseYourReward(this RewardModel @this)
        {
            return @this.Type == RewardType.ChooseYourReward;
        }

        public static bool ContainsChooseYourReward(this RewardModel @this)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsChooseYourReward());
        }

        public static bool IsStyleUi(this RewardModel @this)
        {
            // Decided by Options carrying a StyleUi model, not by Type; null Options gives false.
            return @this.Options?.StyleUi != null;
        }

        public static bool IsExtraDishLimitedReward(this RewardModel @this)
        {
            return @this.IsRewardOfType(RewardType.ExtraDishLimitedReward);
        }
        
        public static bool IsCardDiscountBoostReward(this RewardModel @this)
        {
            return @this.Type == RewardType.CardDiscountBoost;
        }

        public static bool ContainsExtraDishLimitedReward(this RewardModel @this)
        {
            return @this.ContainsRewardOfType(RewardType.ExtraDishLimitedReward);
        }

        /// <summary>
        /// General form of the Contains checks for any type, built on the private IsRewardOfType.
        /// </summary>
        public static bool ContainsRewardOfType(this RewardModel @this, RewardType rewardType)
        {
            return @this.Type == RewardType.RewardContainer && @this.Options.Rewards.Any(r => r.IsRewardOfType(rewardType));
        }

        public static bool IsCollectionPass(this RewardModel @this)
        {
            return @this.IsRewardOfType(RewardType.CollectionPass);
        }

        private static bool IsRewardOfType(this RewardModel @this, RewardType rewardType)
        {
            return @this.Type == rewardType;
        }
    }
}
