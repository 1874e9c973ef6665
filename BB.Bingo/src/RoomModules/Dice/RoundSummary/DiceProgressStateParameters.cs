/*
 * Bundles the inputs of DiceProgressState. The rewards go to the base RoundSummaryStateParameters.
 * The rest are the item progress, the bar progress, the config that supplies all animation
 * timings, and an optional booster expiry.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
	internal class DiceProgressStateParameters : RoundSummaryStateParameters
	{
		public readonly DiceItemsProgressModel ItemsProgress;
		public readonly DiceProgressModel Progress;
		public readonly DiceConfigModel Config;
		/// <summary>
		/// Null means no booster is active. A value switches the state to boosted flying views and
		/// a booster bar built from this time.
		/// </summary>
		public readonly DateTime? BoostExpiration;

		public DiceProgressStateParameters(
			IReadOnlyCollection<RewardModel> rewards,
			DiceItemsProgressModel itemsProgress,
			DiceProgressModel progress,
			DiceConfigModel config,
			DateTime? boostExpiration) : base(rewards)
		{
			ItemsProgress = itemsProgress;
			Progress = progress;
			Config = config;
			BoostExpiration = boostExpiration;
		}
	}
}
