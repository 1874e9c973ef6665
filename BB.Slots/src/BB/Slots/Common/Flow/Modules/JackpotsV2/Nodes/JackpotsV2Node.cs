/*
 * Runs the jackpot step of a spin after GetNewDataNode, and only when the new data holds jackpot
 * data. A win goes to the win handler, which shows the popup and claims rewards; the winning
 * entries are then cleared and the view redrawn. Without a win, pending jackpot rewards are
 * claimed directly. Cancellation is checked before acting and again after the win handler returns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Data;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Nodes
{
	internal class JackpotsV2Node : IFlowNode<EmptyNodeResult>
	{
		public static readonly IFlowTaskSource<JackpotsV2Node, EmptyNodeResult> TaskSource = FlowTaskSource<JackpotsV2Node, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(async (s, a, p, t) => await s.ExecuteAsync(p, t), NewJackpotPresentPredicate);

		private readonly IJackpotsV2WinHandler _jackpotWinHandler;

		private readonly IBettingManager _bettingManager;

		private readonly ISlotRewardsManager _slotRewards;

		private readonly IApparatusManager _apparatusManager;

		public JackpotsV2Node(IJackpotsV2WinHandler jackpotWinHandler, IBettingManager bettingManager, ISlotRewardsManager slotRewards, IApparatusManager apparatusManager)
		{
			_jackpotWinHandler = jackpotWinHandler;
			_bettingManager = bettingManager;
			_slotRewards = slotRewards;
			_apparatusManager = apparatusManager;
		}

		private static bool NewJackpotPresentPredicate(NewDataResult newData)
		{
			return Utils.IsPresent<JackpotsV2Data>(newData.Data, null);
		}

		private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
		{
			JackpotsV2Data firstOfType = Utils.GetFirstOfType<JackpotsV2Data>(newData.Data);
			if (token.IsCancellationRequested)
			{
				return EmptyNodeResult.FromTokenState(token);
			}
			if (firstOfType.WinInfo != null)
			{
				// Currency ids are looked up by active bet, then by jackpot index, and a missing
				// index gives 0. Example: if the active bet's map is {2: 5}, win index 2 gives
				// currency 5 and index 3 gives 0.
				Dictionary<int, int> currencies = firstOfType.JackpotsV2Model.Currency[_bettingManager.ActiveBet.Index];
				int item = 0;
				if (currencies.ContainsKey(firstOfType.WinInfo.Index))
				{
					item = currencies[firstOfType.WinInfo.Index];
				}
				await _jackpotWinHandler.HandleAsync(firstOfType.WinInfo.Amount, firstOfType.WinInfo.SharingData, firstOfType.WinInfo.Index, item);
				if (token.IsCancellationRequested)
				{
					return EmptyNodeResult.FromTokenState(token);
				}
				// The winners are cleared on the model itself before the view is redrawn from that
				// model.
				firstOfType.JackpotsV2Model.WinningJackpots.Clear();
				_apparatusManager.ActiveApparatus.BackGroup.JackpotsV2View.UpdateAll(firstOfType, _bettingManager.ActiveBet.Index);
			}
			else
			{
				// Uses JackpotsV2 params only when rewards for that event are pending; otherwise
				// the Spin params are used.
				await _slotRewards.ClaimRewardsAsync(_slotRewards.HasRewards(RewardEvent.JackpotsV2) ? SlotRewardsProcessingParams.JackpotsV2 : SlotRewardsProcessingParams.Spin, new RewardEvent[] { RewardEvent.JackpotsV2 });
			}
			return EmptyNodeResult.FromTokenState(token);
		}
	}
}
