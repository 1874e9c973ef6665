/*
 * Decides whether the round summary gets a double payout step. When the round's
 * DoublePayoutModActive flag is set, it halves the first Coins card reward and the first Credits
 * rank reward in place and hands the split-off halves to a new DoublePayoutState. The state is
 * yielded only if either half is above zero. Create is an iterator, so this splitting happens when
 * the result is enumerated, and again on every enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.DoublePayout.RoundSummary
{
	internal class DoublePayoutStateFactory : IRoundSummaryStatesSetFactory
	{
		public DoublePayoutStateFactory(Func<DoublePayoutState.Parameters, DoublePayoutState> createDoublePayoutStateFunc)
		{
			_createDoublePayoutStateFunc = createDoublePayoutStateFunc;
		}

		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			if (!context.RoundInfo.DoublePayoutModActive)
			{
				yield break;
			}

			RewardModel coinsReward = GetCoinsReward(context);
			RewardModel creditsReward = GetCreditsReward(context);
			// Both bonuses are zero when there are no matching rewards or the amounts are 0 or 1;
			// in that case no state is produced.
			if (coinsReward.Amount > 0 || creditsReward.Amount > 0)
			{
				var parameters = new DoublePayoutState.Parameters(coinsReward, creditsReward);
				yield return _createDoublePayoutStateFunc.Invoke(parameters);
			}
		}

		private static RewardModel GetCoinsReward(RoundSummaryContext context)
		{
			RewardModel coinsReward = context.CardsRewards.FirstOrDefault(r => r.Type == RewardType.Coins);
			long doubleRewardAmount = 0;
			if (coinsReward != null)
			{
				// Integer halving: 101 gives a bonus of 50 and leaves 51 in the card reward, while
				// 1 gives a bonus of 0 and leaves 1.
				doubleRewardAmount = coinsReward.Amount / 2;
				coinsReward.Amount -= doubleRewardAmount;
			}

			// A missing reward still produces a model with amount zero rather than null, so
			// callers can read Amount directly.
			return new RewardModel
			{
				Type = RewardType.Coins,
				Amount = doubleRewardAmount
			};
		}

		private static RewardModel GetCreditsReward(RoundSummaryContext context)
		{
			// Same split as the coins case, but taken from the rank rewards instead of the card
			// rewards.
			RewardModel creditsReward = context.RanksRewards.FirstOrDefault(r => r.Type == RewardType.Credits);
			long doubleRewardAmount = 0;
			if (creditsReward != null)
			{
				doubleRewardAmount = creditsReward.Amount / 2;
				creditsReward.Amount -= doubleRewardAmount;
			}

			return new RewardModel
			{
				Type = RewardType.Credits,
				Amount = doubleRewardAmount
			};
		}

		private readonly Func<DoublePayoutState.Parameters, DoublePayoutState> _createDoublePayoutStateFunc;
	}
}
