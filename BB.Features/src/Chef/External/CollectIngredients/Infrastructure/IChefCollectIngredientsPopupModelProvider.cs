/*
 * Turns rewards into collect popup models, builds one new-ingredient model from a reward and the
 * pantry's int-to-long ingredient counts, and builds a chef tip model from a sequence of
 * ingredient rewards.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.Infrastructure
{
    internal interface IChefCollectIngredientsPopupModelProvider
    {
        IReadOnlyList<ChefCollectIngredientsPopupModelBase> GetModels(IReadOnlyList<RewardModel> chefRewardContainers);
        ChefNewIngredientModel GetIngredientModel(RewardModel reward, IReadOnlyDictionary<int, long> ingredientsInPantry);
        ChefExternalTipModel GetChefTipModel(IEnumerable<RewardModel> ingredients);
    }
}
