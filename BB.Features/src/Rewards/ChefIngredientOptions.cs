/*
 * Copies a chef-ingredient reward's item id, amount and ingredient options into a flat object for
 * building ingredient views.
 */
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards
{
    public class ChefIngredientOptions
    {
        public int IngredientId;
        public long Amount;
        public int ChefId;
        public RewardRarity Rarity;
        public bool IsTradable;
        public bool IsFeatured;
        public string IngredientSignatureState;
        private string _title = string.Empty;

        /// <summary>
        /// The reward's ItemId becomes IngredientId. Title can be set here even though its setter
        /// is private, because the initializer runs inside the class.
        /// </summary>
        public static ChefIngredientOptions CreateFromReward(RewardModel rewardModel) => new ChefIngredientOptions
        {
            Amount = rewardModel.Amount,
            IngredientId = rewardModel.ItemId,
            Title = rewardModel.Options.Title,
            ChefId = rewardModel.Options.ChefId,
            Rarity = rewardModel.Options.Rarity,
            IsTradable = rewardModel.Options.IsTradable,
            IsFeatured = rewardModel.Options.IsFeaturedIngredient,
            IngredientSignatureState = rewardModel.Options.IngredientSignatureState,
        };

        /// <summary>
        /// Never null: the setter turns a null title into an empty string, and the field starts
        /// empty for instances built without CreateFromReward.
        /// </summary>
        public string Title
        {
            get => _title;
            private set => _title = value ?? string.Empty;
        }
    }
}
