/*
 * Drives the small pre-round timer panel, a one-slot version of the maximized timer. The
 * constructor looks up named nodes under the root, and the methods then only set text or switch
 * named states. A single timer-content holder takes the finish text, the static state and every
 * rotation variant, so the last call decides what is shown.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundMinimizedTimerComponent : IHorseRacePreRoundMinimizedTimerComponent
	{
		private readonly IControlComponentHolder _titleStates;
		private readonly IControlComponentHolder _timerStates;
		private readonly AbstractTextRendererNode _timerText;
		private readonly AbstractTextRendererNode _rewardAmountText;

		public HorseRacePreRoundMinimizedTimerComponent(
			ContainerNode rootNode)
		{
			_titleStates = rootNode.FindById<IControlComponentHolder>("title");

			_timerStates = rootNode.FindById<IControlComponentHolder>("timer_content");
			_timerText = rootNode.FindById<AbstractTextRendererNode>("timer_text");

			// Here the amount label is found directly under the root, without going through a
			// credits container.
			_rewardAmountText = rootNode.FindById<AbstractTextRendererNode>("value");

			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards");
			ExtraRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_extended");
		}

		public IRewardsComponent RewardsComponent { get; }
		public IRewardsComponent ExtraRewardsComponent { get; }

		public void SetRaceNumber(int number)
		{
			_titleStates.ToState($"race{number}");
		}

		public void SetFinishRaceText(bool raceFinished)
		{
			_timerStates.ToState(raceFinished ? "finish_to_win" : "finish_first_to_win");
		}

		public void SetTimerText(string text)
		{
			_timerText.SetText(text);
		}

		public void SetFinishRaceMainRewardAmount(string amount)
		{
			_rewardAmountText.SetText(amount);
		}

		public void StartTimerRotation(bool raceFinished)
		{
			// True selects "timer_rotation_race_finished", and false selects "timer_rotation".
			_timerStates.ToState(raceFinished
				? "timer_rotation_race_finished"
				: "timer_rotation");
		}

		public void StopTimerRotation()
		{
			// Stopping goes to "static" in this panel.
			_timerStates.ToState("static");
		}

		public void StartTimerRotationWithAdditionalRewards(
			bool raceFinished,
			bool hasExtraRewards)
		{
			// Two flags combine into four keys. For example, true and true give
			// "timer_rotation_additional_rewards_race_finished_extended", and false and false give
			// "timer_rotation_additional_rewards".
			var stateKey = (raceFinished
				? "timer_rotation_additional_rewards_race_finished"
				: "timer_rotation_additional_rewards")
				+ (hasExtraRewards ? "_extended" : "");

			_timerStates.ToState(stateKey);
		}
	}
}
