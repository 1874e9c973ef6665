/*
 * Refund popup that exposes its rewards component, a reward placeholder, a balance widget
 * placeholder and the state holder's frame pulse, so the caller can place and animate content. It
 * raises ClaimButtonClicked when the continue button is pressed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Lobby.Views
{
	internal class PvpRefundPopupView : Popup<Unit>, IPvpRefundPopupView
	{
		private readonly IControlComponentHolder _popupStates;
		private readonly AbstractButtonNode _claimButton;

		public PvpRefundPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
			RewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph_0");
			BalanceWidgetPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("balance_widget_ph");
			_claimButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("continue_btn");
			_claimButton.Clicked += OnClaimButtonClicked;
			FramePulse = _popupStates.FramePulse;

			IgnoreBackButton();
		}

		public IRewardsComponent RewardsComponent { get; }
		public ContainerNode RewardPlaceholder { get; }
		public IFramePulse FramePulse { get; }
		public ContainerNode BalanceWidgetPlaceholder { get; }

		public Task ShowAsync()
		{
			return _popupStates.ToStateAsync("show");
		}

		public Task HideAsync()
		{
			return _popupStates.ToStateAsync("hide");
		}
		
		protected override void OnDispose()
		{
			_claimButton.Clicked -= OnClaimButtonClicked;
			
			base.OnDispose();
		}
		
		/// <summary>
		/// Starting with an empty delegate lets OnClaimButtonClicked invoke the event without a
		/// null check, even when it has no subscribers.
		/// </summary>
		public event Action ClaimButtonClicked = () => {};
		
		private void OnClaimButtonClicked()
		{
			// Unsubscribing first makes the claim fire once per popup, even on repeated taps. The
			// later removal in OnDispose is then a harmless no-op.
			_claimButton.Clicked -= OnClaimButtonClicked;
			ClaimButtonClicked();
		}
	}
}
