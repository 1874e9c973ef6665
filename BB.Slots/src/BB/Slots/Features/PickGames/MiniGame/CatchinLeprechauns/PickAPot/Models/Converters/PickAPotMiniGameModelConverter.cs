/*
 * Turns a server mini-game item into a pick-a-pot reward. It keeps the base conversion, then sets
 * the reward type by numeric cast and chooses the amount shown on screen.
 */
using CommunicationConsts = BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Models.Converters
{
	internal class PickAPotMiniGameModelConverter : MiniToPickGameModelConverter
	{
		protected override PickRewardModel ConvertReward(MiniGameItemModel item)
		{
			var reward = base.ConvertReward(item);
			reward.Type = (PickGameRewardType) item.Type;
			
			// Other action types keep the display amount set by the base conversion. Free spins
			// show the spin count instead of an amount.
			switch (item.Type)
			{
				case CommunicationConsts.MiniGameAction.Coins2:
				case CommunicationConsts.MiniGameAction.Credit:
					reward.DisplayAmount = item.Data.Amount;
					break;
				case CommunicationConsts.MiniGameAction.FreeSpins:
					reward.DisplayAmount = item.Data.TotalSpinsCount;
					break;
			}

			return reward;
		}
	}
}
