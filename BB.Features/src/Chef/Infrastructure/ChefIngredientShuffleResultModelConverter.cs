/*
 * Maps a shuffle response into a result model that pairs the converted reward with a shuffle model
 * holding the staged chest id and the amount left.
 */
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Rewards.Converters;
using XLog;
using System.Diagnostics.CodeAnalysis;


namespace BB.Features.Chef.Infrastructure
{
    internal class ChefIngredientShuffleResultModelConverter
    {
        public static ChefIngredientShuffleResultModel Convert(ChefIngredientShuffleResponse response)
        {
            return new ChefIngredientShuffleResultModel(RewardDataConverter.ToModel(response.reward), new ChefIngredientShuffleModel(
                    response.stagedChestUuid, response.leftAmount));
        }



    }
}
