/*
 * Controls one side-mission panel: its header, progress bar and text, a star burst, a completion
 * effect and a rewards block. The Show, Appear and Hide members play states on the same
 * _missionStates holder. Of these, the Async ones return tasks and the Get*Action ones return
 * actions for the caller to sequence. MissionId and IsActive are only stored here for callers to
 * read. Reset restores the rewards block and the progress text state between missions.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Views.Components
{
    internal class SideMissionComponent : ISideMissionComponent
	{
		private readonly IControlComponentHolder _missionStates;
		private readonly IControlComponentHolder _progressStates;
		private readonly IControlComponentHolder _startAnimStates;
		private readonly IControlComponentHolder _rewardsVisibilityStates;
		private readonly ProgressBarNode _progressBar;
		private readonly AbstractTextRendererNode _headerText;

		public SideMissionComponent(AbstractNode componentRootNode)
		{
			_missionStates = componentRootNode.FindById<IControlComponentHolder>("mission_states");
			_progressBar = componentRootNode.FindById<ProgressBarNode>("mission_progress");
			ProgressBarText = componentRootNode.FindById<AbstractTextRendererNode>("progress_tf");
			_headerText = componentRootNode.FindById<AbstractTextRendererNode>("mission_txt");
			StartFlyPlaceholder = componentRootNode.FindById<ContainerNode>("reward_ph_0");
			// The first three node lookups are not verified, but the three below use
			// FindByIdAndVerify.
			RewardsComponent = componentRootNode.FindAndWrapWithRewardsComponent("sidemission_rewards_ph");

            _progressStates = componentRootNode.FindByIdAndVerify<IControlComponentHolder>("progress_tf_cont");
			_startAnimStates = componentRootNode.FindByIdAndVerify<IControlComponentHolder>("stars_anim");
			_rewardsVisibilityStates = componentRootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_visibility");
		}

        public IRewardsComponent RewardsComponent { get; }

        public ContainerNode StartFlyPlaceholder { get; }

		public AbstractTextRendererNode ProgressBarText { get; }

		public int MissionId { get; set; }

		public bool IsActive { get; set; }

        public Task ShowAsync()
        {
            return _missionStates.ToStateAsync("show");
        }

        public Task AppearAsync()
		{
			return _missionStates.ToStateAsync("show_with_anim");
		}

		public AbstractIntervalAction GetHideAction()
		{
			// This is the animated hide. Hide, further down, jumps straight to "empty" with no
			// action.
			return _missionStates.ChangeStateAndWait("hide");
		}

		public AbstractAction GetIndicateProgressAction()
		{
			return _startAnimStates.ChangeStateAndWait("show_stars");
		}

		public AbstractAction GetCompleteAction()
		{
			return _progressStates.ChangeStateAndWait("final_anim");
		}

		public void Hide()
		{
			_missionStates.ToState("empty");
		}

		/// <summary>
		/// For example, minValue 0, maxValue 10 and value 4 fill 40% of the bar. The text shows the
		/// value alone, not the maximum.
		/// </summary>
		public void SetMissionProgress(int minValue, int maxValue, float value)
		{
			_progressBar.Numeric.SetValues(minValue, value, maxValue);
			ProgressBarText.SetText(value.ToRoundCommaSeparatedString());
		}

		public void SetMissionHeader(string header)
		{
			_headerText.SetText(header);
		}

		public void Reset()
		{
			_rewardsVisibilityStates.ToState("default");
			_progressStates.ToState("default_static");
		}

		public void HideRewards()
		{
			_rewardsVisibilityStates.ToState("hide_rewards");
		}

		public AbstractIntervalAction GetChangeProgressAction(float value, int durationMs)
		{
			// This animates only the bar, linearly over durationMs, and ProgressBarText is not
			// changed, so the caller must update the text separately.
			return new AnimateProgressBarValueAction(_progressBar, value, durationMs, MathHelper.LinearFloatInterpolationDelegate);
		}
	}
}
