/*
 * One milestone on the PvP progress track. SetData records the milestone Id, fills its progress
 * bar and picks the opened or default state, while the other Task methods play win and update
 * states on the same state holder. The milestone button toggles a rewards tooltip, which the
 * constructor wires to a tooltip container and to a touch filter that excludes the button.
 * OnDispose detaches the click handler and disposes the tooltip that this view created.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Lobby.Views
{
	internal class PvpProgressMilestoneView : UiControl, IPvpProgressMilestoneView
	{
		private readonly ProgressBarNode _progressBar;
		private readonly IControlComponentHolder _milestoneStates;

		private readonly AbstractButtonNode _milestoneButton;
		private readonly TooltipComponent _rewardsTooltip;

		public PvpProgressMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode,
			contentManager)
		{
			_progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("milestone_progress");
			_milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_states");

			_milestoneButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("milestone_btn");
			_milestoneButton.Clicked += OnButtonClicked;

			var tooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_container");
			var rewardsTooltipNode = rootNode.FindByIdAndVerify<ControlNode>("milestone_tooltip");

			// IsTouchAllowed returns false for touch points on the milestone button, which leaves
			// that button's taps to the Clicked handler that toggles the tooltip.
			_rewardsTooltip = new TooltipComponent(inputManager,
				tooltipContainer,
				rewardsTooltipNode,
				IsTouchAllowed,
				showState: "show_tooltip",
				hideState: "hide_tooltip");
			
			// A "hideRequested" event raised on the tooltip node hides the tooltip through the
			// component.
			rewardsTooltipNode.AddEventHandler("hideRequested", _ =>
			{
				_rewardsTooltip.Hide();
			});
			
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
			RewardsComponent.RewardsExpandingDirection = Direction.Right;
		}

		public int Id { get; private set; }
		public IRewardsComponent RewardsComponent { get; }

		public void SetData(PvpProgressMilestoneModel milestone)
		{
			Id = milestone.Id;
			_progressBar.Numeric.SetValues(0, milestone.MilestoneProgress, milestone.TotalProgress);
			// IsCompleted true selects "opened" and false selects "default", and the state is set
			// synchronously here.
			_milestoneStates.ToState(milestone.IsCompleted ? "opened" : "default");
		}
		
		public void ShowRewardsTooltip()
		{
			_rewardsTooltip.Show();
		}

		public Task CollectArenaKeyAsync()
		{
			return _milestoneStates.ToStateAsync("win_key");
		}

		public Task CollectRewardsAsync()
		{
			return _milestoneStates.ToStateAsync("win_rewards");
		}

		public Task AnimateUpdateAsync(bool isLastMilestone)
		{
			// For the final milestone, passing true plays "update_last" instead of "update".
			var stateName = isLastMilestone ? "update_last" : "update";
			return _milestoneStates.ToStateAsync(stateName);
		}

		protected override void OnDispose()
		{
			_milestoneButton.Clicked -= OnButtonClicked;

			_rewardsTooltip.Dispose();

			base.OnDispose();
		}

		private void OnButtonClicked()
		{
			_rewardsTooltip.Toggle();
		}

		private bool IsTouchAllowed(Point touchPoint)
		{
			return !_milestoneButton.IsInPoint(touchPoint);
		}
	}
}
