/*
 * Records the win indicator data of one spin result in the spin wins repository under a
 * RewardEvent key. The key comes from the result's frames in a fixed order: a big win wheels frame
 * stores nothing, then a played mini game, a played scatter game and a played bonus wheel are
 * checked, and otherwise jackpot and plain spin win entries are written. Each branch returns, so
 * only the first matching frame counts. SetWinIndicatorDataIfNotExists fills the two scatter keys
 * only where they are absent.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using Telrania.BB.Ioc.Attributes;
using System.Linq;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SpinWinsCollector : ISpinWinsCollector
	{
		private readonly ISpinWinsRepository _spinWinsRepository;

		private readonly ISlotRewardsManager _slotRewards;

		public SpinWinsCollector(ISpinWinsRepository spinWinsRepository, ISlotRewardsManager slotRewards)
		{
			_spinWinsRepository = spinWinsRepository;
			_slotRewards = slotRewards;
		}

		public void CollectWinData(SpinResultModel result)
		{
			WinIndicatorData winIndicatorData = result.GetWinIndicatorData();
			// Empty indicator data stores nothing at all.
			if (winIndicatorData != WinIndicatorData.Empty)
			{
				if (result.Frames.GetFirstOfTypeOrDefault<BigWinWheelsFrameModel>() != null)
				{
					return;
				}
				MiniGameFrameModel miniGameFrame = result.Frames.GetFirstOfTypeOrDefault<MiniGameFrameModel>();
				if (miniGameFrame != null && miniGameFrame.IsPlayed)
				{
					// Both keys can be stored for one mini game. If the game is played but has
					// neither reward event, nothing is stored, and the scatter, wheel and spin
					// branches are still skipped.
					if (miniGameFrame.HasRewards && miniGameFrame.Rewards.Any((RewardModel r) => r.Event == RewardEvent.BonusWheelWin))
					{
						_spinWinsRepository.Add(RewardEvent.BonusWheelWin, winIndicatorData);
					}
					if (miniGameFrame.HasRewards && miniGameFrame.Rewards.Any((RewardModel r) => r.Event == RewardEvent.BeforeScatterIntro))
					{
						_spinWinsRepository.Add(RewardEvent.BeforeScatterIntro, winIndicatorData);
					}
					return;
				}
				ScatterGameFrameModel scatterGameFrame = result.Frames.GetFirstOfTypeOrDefault<ScatterGameFrameModel>();
				if (scatterGameFrame != null && scatterGameFrame.IsPlayed)
				{
					_spinWinsRepository.Add(RewardEvent.BeforeScatterIntro, winIndicatorData);
					// The outro key gets empty data while the intro carries the whole win.
					_spinWinsRepository.Add(RewardEvent.BeforeScatterOutro, WinIndicatorData.Empty);
					return;
				}
				BonusWheelFrameModel bonusWheelFrame = result.Frames.GetFirstOfTypeOrDefault<BonusWheelFrameModel>();
				if (bonusWheelFrame != null && bonusWheelFrame.IsPlayed)
				{
					_spinWinsRepository.Add(RewardEvent.BonusWheelWin, winIndicatorData);
					return;
				}
				float spinWinFrom = winIndicatorData.AnimateFrom;
				// Example: AnimateFrom 100 and a jackpot of 40 store JackpotsWin as 0 to 40, and
				// SpinWin then starts at 140.
				if (result.Actions.HasProgressiveJackpotsAction)
				{
					int jackpotWinningAmount = result.Actions.ProgressiveJackpotsAction.ProgressiveJackpots.JackpotWinningAmount;
					_spinWinsRepository.Add(RewardEvent.JackpotsWin, new WinIndicatorData(0f, jackpotWinningAmount, winIndicatorData.AnimateGoal));
					spinWinFrom += jackpotWinningAmount;
				}
				// With JackpotsV2 and JackpotsWin rewards, the whole win goes under JackpotsWin
				// and overwrites any entry from the progressive jackpot step above. No SpinWin
				// entry is stored in that case.
				if (result.Actions.HasJackpotsV2 && _slotRewards.HasRewards(RewardEvent.JackpotsWin))
				{
					_spinWinsRepository.Add(RewardEvent.JackpotsWin, new WinIndicatorData(winIndicatorData.AnimateFrom, winIndicatorData.AnimateTo, winIndicatorData.AnimateGoal));
				}
				else
				{
					_spinWinsRepository.Add(RewardEvent.SpinWin, new WinIndicatorData(spinWinFrom, winIndicatorData.AnimateTo, winIndicatorData.AnimateGoal));
				}
			}
		}

		public void SetWinIndicatorDataIfNotExists(WinIndicatorData data)
		{
			// Each scatter key is filled only when absent, so data already stored by
			// CollectWinData is kept.
			if (!_spinWinsRepository.Contains(RewardEvent.BeforeScatterIntro))
			{
				_spinWinsRepository.Add(RewardEvent.BeforeScatterIntro, data);
			}
			if (!_spinWinsRepository.Contains(RewardEvent.BeforeScatterOutro))
			{
				_spinWinsRepository.Add(RewardEvent.BeforeScatterOutro, WinIndicatorData.Empty);
			}
		}
	}
}
