/*
 * Popup view for a completed puzzle tier that closes with a bool result. The constructor finds its
 * nodes by id, hides the share checkbox and wires two buttons. The exit button closes the popup
 * with true. The continue button only raises OnContinueButtonPressed and leaves the popup open.
 * Tier names, reward states and the recomplete step are switched by named states. The narrative
 * view from the factory is placed in the completed-tier container and disposed with the popup.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Views;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Views
{
	public class CompletePuzzleTierPopup : Popup<bool>, ICompletePuzzleTierPopup, IContentViewWithResult<bool>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, BB.Controllers.ICancallable
	{
		private readonly ContainerNode _puzzleContainerForNextTier;
		private readonly ContainerNode _puzzleContainerForCompletedTier;
		private readonly CheckBoxNode _share;
		private readonly AbstractButtonNode _completeButton;
		private readonly AbstractButtonNode _continueButton;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _popupStates;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _rewardForNextTierStates;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _rewardForCompletedTierStates;
		private readonly AbstractTextRendererNode _nextTierName;
		private readonly AbstractTextRendererNode _completedTierName;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _completeStates;

		private IContentView _narrative;

		/// <summary>
		/// Starts with an empty handler, so raising the event needs no null check even with no
		/// subscribers.
		/// </summary>
		public event Action OnContinueButtonPressed = () => { };

		public CompletePuzzleTierPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_puzzleContainerForNextTier = _rootNode.FindByIdAndVerify<ContainerNode>("puzzle_container_next");
			// The completed tier uses the unsuffixed ids, and the next tier uses ids ending in
			// _next.
			_puzzleContainerForCompletedTier = _rootNode.FindByIdAndVerify<ContainerNode>("puzzle_container");

			_share = _rootNode.FindByIdAndVerify<CheckBoxNode>("share");
			// The share checkbox starts in its hide state; ShareChecked still reads its checked
			// value.
			_share.ToState("hide");

			_completeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("exit_btn");
			_completeButton.Clicked += OnCompleteButtonClicked;

			_continueButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("continue_btn");
			_continueButton.Clicked += OnContinueButtonClicked;

			_popupStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("complete_tier_popup");
			_rewardForNextTierStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("reward_tier_next");
			_rewardForCompletedTierStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("reward_tier");

			_nextTierName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_next_name_tf");
			_completedTierName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_name_tf");

			_completeStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("complete_step");

			RewardsComponentForCompletedTier = _rootNode.FindAndWrapWithRewardsComponent("rewards_container");
			RewardsComponentForNextTier = _rootNode.FindAndWrapWithRewardsComponent("rewards_container_next");
		}

		/// <summary>
		/// This exposes the next-tier container, not the completed-tier container where the
		/// narrative is placed.
		/// </summary>
		public ContainerNode PuzzleContainer => _puzzleContainerForNextTier;

		public IRewardsComponent RewardsComponentForCompletedTier { get; }
		public IRewardsComponent RewardsComponentForNextTier { get; }

		public bool ShareChecked => _share.Checked;

		public void SetCompletedTierName(string tierName)
		{
			_completedTierName.SetText(tierName);
		}

		public void SetNextTierName(string tierName)
		{
			_nextTierName.SetText(tierName);
		}

		public void ShowRewardState()
		{
			_popupStates.ToState("step2");
		}

		public void SetRecompleteState()
		{
			_completeStates.ToState("recomplete");
		}

		public void SetNextTier(int tierNumber)
		{
			// The state name follows the number, e.g. tier 3 selects state tier_3; the same scheme
			// applies to the completed tier.
			_rewardForNextTierStates.ToState($"tier_{tierNumber}");
		}

		public void SetNarrative(IContentView narrative)
		{
			// The reference is kept so OnDispose can remove and dispose this narrative.
			_narrative = narrative;
			_puzzleContainerForCompletedTier.AddWithScalingAndExpandContainerVertically(narrative);
		}

		public void ShowRewardContainerForCompletedTier(int tierNumber)
		{
			_rewardForCompletedTierStates.ToState($"tier_{tierNumber}");
		}

		protected override void OnDispose()
		{
			// Handlers are detached before disposal so clicks can no longer reach a disposed
			// popup.
			_completeButton.Clicked -= OnCompleteButtonClicked;
			_continueButton.Clicked -= OnContinueButtonClicked;

			// Dispose mode removes the narrative from the container and also disposes it.
			_puzzleContainerForCompletedTier.RemoveChild(_narrative, ComponentRemoveMode.Dispose);

			base.OnDispose();
		}

		private void OnCompleteButtonClicked()
		{
			// Closing with true gives the popup its result; the continue button never closes it.
			DoClose(true);
		}

		private void OnContinueButtonClicked()
		{
			OnContinueButtonPressed();
		}
	}
}
