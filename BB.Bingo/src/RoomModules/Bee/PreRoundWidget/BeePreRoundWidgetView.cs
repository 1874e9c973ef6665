/*
 * Renders the Bee pre-round badge. The constructor looks up its named nodes under the root once.
 * Later calls switch those nodes between named states, set the lives text and the milestone
 * progress bar, and forward boost-timer calls to an inner BoostTimerComponent while toggling the
 * promo node's state. Mode state names are built from the mode index plus a suffix.
 */
namespace BB.Bingo.RoomModules.Bee.PreRoundWidget
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using BB.Assets;
	using BB.Bingo.Room.Common.Boosts;
	using BB.Bingo.RoomBasis.Bff.Badges;
	using BB.Features.Common.Extension;
	using BB.Features.Views.Components;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using Monosyne.Content;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3;
	using Monosyne.Scene.V3.Widgets;

	internal class BeePreRoundWidgetView : UiControl, IBeePreRoundWidgetView, IBoostTimerView
	{
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _headStates;
        private readonly AbstractTextRendererNode _livesCounter;
		private readonly IControlComponentHolder _milestoneStates;
		private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _boostStates;
        private readonly IBoostTimerView _fastModeTimerView;
        private readonly IControlComponentHolder _rewardStates;

		/// <summary>
		/// Initialised with empty handlers, so raising an event with no subscribers does not hit
		/// null.
		/// </summary>
		public event Action UpgradeClicked = () => { };
		public event Action WidgetClicked = () => { };

		public BeePreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_modeStates = rootNode.FindById<IControlComponentHolder>("modes");
			_headStates = rootNode.FindById<IControlComponentHolder>("head");
			_livesCounter = rootNode.FindById<AbstractTextRendererNode>("lives_tf");
			_milestoneStates = rootNode.FindById<IControlComponentHolder>("milestone");
			_progressBar = rootNode.FindById<ProgressBarNode>("milestone_progress");
			_boostStates = rootNode.FindById<IControlComponentHolder>("promo");
			_rewardStates = rootNode.FindById<IControlComponentHolder>("rewards_cont");
			// Clicks on the "modes" button node are re-raised as WidgetClicked.
			_rootNode.FindById<AbstractButtonNode>("modes").Clicked += () => WidgetClicked();
			_fastModeTimerView = new BoostTimerComponent(rootNode.FindById<ContainerNode>("boost_timer"));
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_component_container");
		}

        public IRewardsComponent RewardsComponent { get; }

		public void SetMode(int modeIndex, bool locked)
		{
		}

		public void SetUpgradeButtonEnabled(bool enabled)
		{
		}

		public void SetLivesCount(int count)
		{
			_livesCounter.SetText(count.ToString());
		}

		public void AdjustMilestoneProgressBar(int startMilestoneValue, int currentMilestoneValue, int endMilestoneValue, bool isLast)
		{
			// A milestone counts as the first one when its start value is 0.
			var isStart = startMilestoneValue == 0;

			// Picks one of four states; for example, start 0 on the last milestone gives
			// "start_jackpot", and start 10 on a non-last milestone gives "regular".
			if (isLast)
			{
				_milestoneStates.ToState(isStart ? "start_jackpot" : "jackpot");
			}
			else
			{
				_milestoneStates.ToState(isStart ? "start" : "regular");
			}

			// For example, values 10, 12 and 25 place the bar at 2 of the 15 steps between start
			// and end.
			_progressBar.Numeric.SetValues(startMilestoneValue, currentMilestoneValue, endMilestoneValue);
		}

		public void HideBeeHead()
		{
			_headStates.ToState("hide");
		}

		public void ShowBeeHead()
		{
			_headStates.ToState("show");
		}

		public Task ShowNextModeAsync(int modeIndex, bool locked, CancellationToken token)
		{
			// For example, index 2 locked gives "mode_2_locked"; the returned task lets the caller
			// wait for the transition or cancel it with the token.
			return _modeStates.ToStateAsync(locked ? $"mode_{modeIndex}_locked" : $"mode_{modeIndex}", token);
		}

		public void ShowBackMode(int modeIndex, bool locked)
		{
			// Applied without awaiting, for example "mode_2_back_locked" for index 2 while locked.
			_modeStates.ToState(locked ? $"mode_{modeIndex}_back_locked" : $"mode_{modeIndex}_back");
		}

		public void ShowCurrentStaticMode(int modeIndex)
		{
			_modeStates.ToState($"mode_{modeIndex}_static");
		}

		public void ShowRewardsTooltip()
		{
			_rewardStates.ToState("show_rewards");
		}

		public void SetTime(TimeSpan timeSpan)
        {
            _fastModeTimerView.SetTime(timeSpan);
        }

        public void SetExpireState()
        {
            // Unlike SetExpiredState, this also switches the promo node to "off".
            _boostStates.ToState("off");
            _fastModeTimerView.SetExpireState();
        }

        public void SetActivateState()
        {
            // "on_anim" is the animated switch-on, while SetActivatedState jumps straight to "on".
            _boostStates.ToState("on_anim");
            _fastModeTimerView.SetActivateState();
        }

        public void SetExpiredState()
        {
            _fastModeTimerView.SetExpiredState();
        }

        public void SetActivatedState()
        {
            _boostStates.ToState("on");
            _fastModeTimerView.SetActivatedState();
        }
	}
}
