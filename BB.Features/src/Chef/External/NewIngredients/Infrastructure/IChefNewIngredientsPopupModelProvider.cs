/*
 * Model provider contract that turns reward models into popup models. It produces chest popup
 * models from reward containers, an ingredients popup model, single ingredient models (optionally
 * with a pantry map of int keys to long values), and a chef tip model.
 */
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.NewIngredients.FromChest;
using BB.Features.Chef.External.NewIngredients.NotFromChest;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Features.Chef.External.NewIngredients.Infrastructure {
    internal interface IChefNewIngredientsPopupModelProvider {
        IReadOnlyList<ChefNewIngredientsFromChestPopupModel> GetChestModels(IReadOnlyList<RewardModel> chefRewardContainers);
		ChefNewIngredientsPopupModel GetIngredientsModel(IReadOnlyList<RewardModel> ingredients);
		ChefNewIngredientModel GetIngredientModel(RewardModel reward);
		ChefNewIngredientModel GetIngredientModel(RewardModel reward, IReadOnlyDictionary<int, long> ingredientsInPantry);
		ChefExternalTipModel GetChefTipModel(IEnumerable<RewardModel> ingredients);
    }
}
