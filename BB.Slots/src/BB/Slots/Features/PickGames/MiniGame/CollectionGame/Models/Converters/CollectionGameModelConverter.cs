/*
 * Converts multiplier items of the collection game into coin rewards worth the total bet times the
 * multiplier, cast to int. For example, a bet of 500 with multiplier 3 shows 1500.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Models.Converters
{
	internal class CollectionGameModelConverter : MiniToPickGameModelConverter
	{
		protected override PickRewardModel ConvertMultiplierReward(MiniGameItemModel item) =>
			new PickRewardModel
			{
				Type = PickGameRewardType.Coins, 
				DisplayAmount = (int) (RawModel.ScatterState.CommonData.TotalBet * item.Data.Multiplier),
			};
	}
}
