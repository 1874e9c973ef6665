/*
 * Drives the large pre-round timer panel by looking up named nodes under the given root once, in
 * the constructor, and afterwards only switching named states or setting label text on them. Three
 * state holders split the work: the title holder shows the race number, the timer-widget holder
 * hides the timer, and the timer-content holder selects the static or rotating variant of the
 * timer area. Reward amounts and reward components come in three slots, indexed 0, 1 and 2 in the
 * layout, exposed as the finish, first-place and second-place members.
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
	internal class HorseRacePreRoundMaximizedTimerComponent : IHorseRacePreRoundMaximizedTimerComponent
	{
		private readonly IControlComponentHolder _titleStates;
		private readonly IControlComponentHolder _timerContentStates;
		private readonly IControlComponentHolder _timerWidgetStates;
		private readonly AbstractTextRendererNode _timerText;
		private readonly AbstractTextRendererNode _finishMainRewardAmountText;
		private readonly AbstractTextRendererNode _firstPlaceMainRewardAmountText;
		private readonly AbstractTextRendererNode _secondPlaceMainRewardAmountText;

		public HorseRacePreRoundMaximizedTimerComponent(
			ContainerNode rootNode)
		{
			_titleStates = rootNode.FindById<IControlComponentHolder>("title");

			_timerContentStates = rootNode.FindById<IControlComponentHolder>("timer_content");
			_timerWidgetStates = rootNode.FindById<IControlComponentHolder>("timer_widget");

			_timerText = rootNode.FindById<AbstractTextRendererNode>("timer_text");

			// Every amount label is named "value", so the lookup goes through its own credits
			// container first to reach the right one; index 0 feeds the finish amount, and 1 and 2
			// feed the first-place and second-place amounts.
			_finishMainRewardAmountText = rootNode
				.FindById("credits_0")
				.FindById<AbstractTextRendererNode>("value");

			_firstPlaceMainRewardAmountText = rootNode
				.FindById("credits_1")
				.FindById<AbstractTextRendererNode>("value");

			_secondPlaceMainRewardAmountText = rootNode
				.FindById("credits_2")
				.FindById<AbstractTextRendererNode>("value");

			// Each slot gets two wrapped components, a plain one and an "_extended" one, both
			// built from the same index suffix.
			FinishRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_0");
			FinishExtraRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_extended_0");

			FirstPlaceRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_1");
			FirstPlaceExtraRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_extended_1");

			SecondPlaceRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_2");
			SecondPlaceExtraRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_extended_2");
		}

		public IRewardsComponent FinishRewardsComponent { get; }
		public IRewardsComponent FinishExtraRewardsComponent { get; }

		public IRewardsComponent FirstPlaceRewardsComponent { get; }
		public IRewardsComponent FirstPlaceExtraRewardsComponent { get; }

		public IRewardsComponent SecondPlaceRewardsComponent { get; }
		public IRewardsComponent SecondPlaceExtraRewardsComponent { get; }

		public void SetRaceNumber(int number)
		{
			// The state key is built from the number, so 2 selects "race2".
			_titleStates.ToState($"race{number}");
		}

		public void SetFinishRaceText(bool raceFinished)
		{
			// True selects "finish_to_win" and false selects "finish_first_to_win". This holder is
			// shared with the static and rotation methods below, so whichever of them is called
			// last sets what the timer area shows.
			_timerContentStates.ToState(raceFinished ? "finish_to_win" : "finish_first_to_win");
		}

		public void SetTimerText(string text)
		{
			_timerText.SetText(text);
		}

		public void HideTimer()
		{
			_timerWidgetStates.ToState("hide_timer");
		}

		public void SetFinishMainRewardAmount(string mainRewardAmount)
		{
			_finishMainRewardAmountText.SetText(mainRewardAmount);
		}

		public void SetMainRewardsAmount(string firstPlaceAmount, string secondPlaceAmount)
		{
			_firstPlaceMainRewardAmountText.SetText(firstPlaceAmount);
			_secondPlaceMainRewardAmountText.SetText(secondPlaceAmount);
		}

		public void SetTimerStaticMainRewards()
		{
			_timerContentStates.ToState("static");
		}

		public void SetTimerStaticWithAdditionalRewards(bool hasExtraRewards)
		{
			// True selects the state with the "_extended" suffix, and false selects the same key
			// without it.
			_timerContentStates.ToState(hasExtraRewards
				? "timer_rotation_second_race_finished_extended"
				: "timer_rotation_second_race_finished");
		}

		public void StartTimerRotationMainRewards()
		{
			_timerContentStates.ToState("timer_rotation");
		}

		public void StopTimerRotation()
		{
			// Stopping goes to "default", which is a different state from "static" set by
			// SetTimerStaticMainRewards.
			_timerContentStates.ToState("default");
		}

		public void StartTimerRotationWithAdditionalRewards(
			int firstPlaceAdditionalRewardsCount,
			int secondPlaceAdditionalRewardsCount)
		{
			// One is added to each count before the key is built, so counts of 2 and 0 give
			// "timer_rotation_3_1" and counts of 0 and 0 give "timer_rotation_1_1".
			_timerContentStates.ToState(
				$"timer_rotation_{1 + firstPlaceAdditionalRewardsCount}_{1 + secondPlaceAdditionalRewardsCount}");
		}
	}
}
