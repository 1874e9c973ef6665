/*
 * Holds the content of one tier. Its constructor looks up the progress bar, character and reward
 * placeholders, builds the scrollable map, the path and final progress bars, the info widget and
 * the milestone reward component from sub-nodes, and exposes them as properties. Two state holders
 * choose which progress bar is active (phase1, phase2 or an animated transition) and whether the
 * bar area is shown. The caller attaches the final milestone and character views later, and the
 * final progress bar component is the only one this view disposes itself.
 */
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireTierContentView : UiControl, ICatchAndFireTierContentView
	{
		private readonly IControlComponentHolder _progressBarPhaseStates;
		private readonly IControlComponentHolder _progressBarVisibilityStates;
		private readonly ContainerNode _characterPlaceholder;

		public CatchAndFireTierContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_progressBarPhaseStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("path_progress_states");
			_progressBarVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("path_progress_root");
			_characterPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");
			// The path_progress_root node serves both as the visibility state holder above and as
			// the container that both progress bar components search in.
			var progressContainer = rootNode.FindByIdAndVerify<ContainerNode>("path_progress_root");
			FramePulse = rootNode.GetFramePulse();
			FinalMilestoneRewardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("final_milestone_rewards_ph");
			FinalMilestoneAdditionalRewardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("final_milestone_additional_rewards_ph");
			ExtraRewardsPlaceholder = rootNode.FindById<ContainerNode>("extra_rewards_ph");
			ScrollableMapComponent = new CatchAndFireScrollableMapComponent(_rootNode.FindByIdAndVerify<ContainerNode>("map_scroll_content"));
			PathProgressBarComponent = new CatchAndFirePathProgressBarComponent(progressContainer);
			// Only the final progress bar gets the root's frame pulse; the path progress bar does
			// not.
			FinalProgressBarComponent = new CatchAndFireFinalProgressBarComponent(progressContainer, FramePulse);
			InfoWidgetComponent = new CatchAndFireInfoWidgetComponent(_rootNode.FindByIdAndVerify<ContainerNode>("info_widget"));
			MilestoneRewardComponent = new CatchAndFireMilestoneRewardComponent(_rootNode.FindByIdAndVerify<ContainerNode>("milestone_rewards_ph"));
		}

		public IFramePulse FramePulse { get; }
		public ContainerNode FinalMilestoneRewardsPlaceholder { get; }
		public ContainerNode FinalMilestoneAdditionalRewardsPlaceholder { get; }
		public ContainerNode ExtraRewardsPlaceholder { get; }
		public ICatchAndFirePathProgressBarComponent PathProgressBarComponent { get; }
		public ICatchAndFireFinalProgressBarComponent FinalProgressBarComponent { get; }
		public ICatchAndFireScrollableMapComponent ScrollableMapComponent { get; }
		public ICatchAndFireMapFinalMilestoneView FinalMilestoneView { get; private set; }
		public ICatchAndFireInfoWidgetComponent InfoWidgetComponent { get; }
		public ICatchAndFireMilestoneRewardComponent MilestoneRewardComponent { get; }
		public ICatchAndFireMapCharacterView CharacterView { get; private set; }

		public void ActivatePathProgressBar()
		{
			// Each phase method switches the same path_progress_states holder, so the latest call
			// decides the active phase.
			_progressBarPhaseStates.ToState("phase1");
		}

		public void ActivateFinalProgressBar()
		{
			_progressBarPhaseStates.ToState("phase2");
		}

		public Task ActivateFinalProgressBarWithTransitionAsync()
		{
			return _progressBarPhaseStates.ToStateAsync("transition");
		}

		public void SetFinalMilestoneView(ICatchAndFireMapFinalMilestoneView view, float position)
		{
			FinalMilestoneView = view;
			// Unlike the character, the final milestone goes onto the scrollable map at a progress
			// position rather than into a placeholder.
			ScrollableMapComponent.AddChildToProgress(FinalMilestoneView, position);
		}

		public void SetCharacterView(ICatchAndFireMapCharacterView view)
		{
			CharacterView = view;
			_characterPlaceholder.AddChild(CharacterView);
		}

		public Task ShowProgressBarAsync()
		{
			return _progressBarVisibilityStates.ToStateAsync("show");
		}

		protected override void OnDispose()
		{
			// This is released before base.OnDispose runs.
			FinalProgressBarComponent.DisposeIfNotNull();
			base.OnDispose();
		}
	}
}
