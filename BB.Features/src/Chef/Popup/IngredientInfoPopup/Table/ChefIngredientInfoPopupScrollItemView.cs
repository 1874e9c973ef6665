/*
 * Composes one ingredient row from separate components, each built by an injected factory on the
 * same root node. WithDishTemplatePath must run before SetData so the dishes table has its
 * binding. SetData then hands the view model to every component. The row raises RequestClicked,
 * GiftClicked and RequestFromFriendClicked for its owner. Clicking request or request-from-friend
 * collapses the request dropdown before raising the event, and each collapse empties the
 * request-from-friend tooltip. The Block methods return disposables that lift the block when
 * disposed.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupScrollItemView : UiControl, IChefIngredientInfoPopupScrollItemView
	{
		/// <summary>
		/// Starting each event with an empty handler lets it be raised without a null check.
		/// </summary>
		public event Action RequestClicked = () => { };
		public event Action GiftClicked = () => { };
		public event Action RequestFromFriendClicked = () => { };

		private readonly IChefIngredientSignatureComponent _signatureComponent;
		private readonly IChefRequestIngredientButtonComponent _requestButtonComponent;
		private readonly IChefSendIngredientButtonComponent _sendButtonComponent;
		private readonly IChefIngredientInfoComponent _ingredientInfoComponent;
		private readonly IChefIngredientGiftingComponent _giftingComponent;
		private readonly IChefIngredientInfoDishesTableComponent _dishesTableComponent;
		private readonly IChefRequestIngredientFromFriendButtonComponent _requestFromFriendButtonComponent;
		private readonly IChefRequestDropdownComponent _requestDropdownComponent;

		public ChefIngredientInfoPopupScrollItemView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory,
			Func<ContainerNode, IChefRequestIngredientButtonComponent> requestButtonComponentFactory,
			Func<ContainerNode, IChefSendIngredientButtonComponent> sendButtonComponentFactory,
			Func<AbstractNode, IChefIngredientInfoComponent> ingredientInfoComponentFactory,
			Func<AbstractNode, IChefIngredientGiftingComponent> giftingComponentFactory,
			Func<AbstractNode, IChefIngredientInfoDishesTableComponent> dishesTableComponentFactory,
			Func<ContainerNode, IChefRequestIngredientFromFriendButtonComponent> requestFromFriendButtonComponentFactory,
			Func<ContainerNode, IChefRequestDropdownComponent> requestCheckBoxComponentFactory)
			: base(rootNode, contentManager)
		{
			_signatureComponent = signatureComponentFactory(rootNode);

			_requestButtonComponent = requestButtonComponentFactory(rootNode);
			_requestButtonComponent.Clicked += OnRequestClicked;

			_sendButtonComponent = sendButtonComponentFactory(rootNode);
			// The send button needs no extra work, so its click is forwarded straight to
			// GiftClicked.
			_sendButtonComponent.Clicked += () => GiftClicked();
			
			_ingredientInfoComponent = ingredientInfoComponentFactory(rootNode);
			_giftingComponent = giftingComponentFactory(rootNode);
			_dishesTableComponent = dishesTableComponentFactory(rootNode);

			_requestFromFriendButtonComponent = requestFromFriendButtonComponentFactory(rootNode);
			_requestFromFriendButtonComponent.Clicked += OnRequestFromFriendClicked;

			_requestDropdownComponent = requestCheckBoxComponentFactory(rootNode);
			// Every collapse of the dropdown, whether from a button click or an outside touch,
			// empties the request-from-friend tooltip.
			_requestDropdownComponent.Collapsed += OnDropdownCollapsed;
		}

		/// <summary>
		/// The whole row is a single view, its content node.
		/// </summary>
		public IReadOnlyList<GameComponent> Views => new ContainerNode[] { Content };

		public Size ItemSize => Content.BoundingRect.Size();
		
		/// <summary>
		/// Returns this so the binding factory can chain the call onto view creation; the dishes
		/// table needs it before SetData.
		/// </summary>
		public IChefIngredientInfoPopupScrollItemView WithDishTemplatePath(string path, int averageDishesCount)
		{
			_dishesTableComponent.Initialize(path, averageDishesCount);
			return this;
		}

		public void ShowGiftingLimitationsTooltip()
		{
			_giftingComponent.ShowTooltip();
		}

		/// <summary>
		/// The dishes table gets only the nested dishes model, while every other component receives
		/// the whole row model.
		/// </summary>
		public void SetData(ChefIngredientInfoPopupItemViewModel model, int tag = 0)
		{
			_signatureComponent.SetSignature(model.IngredientModel);
			_requestButtonComponent.SetData(model);
			_sendButtonComponent.SetData(model);
			_ingredientInfoComponent.SetData(model);
			_giftingComponent.SetData(model);
			_dishesTableComponent.SetData(model.DishesTableModel);
			_requestFromFriendButtonComponent.SetData(model);
		}

		public IDisposable BlockRequestButton()
		{
			return _requestButtonComponent.Block();
		}

		public IDisposable BlockSendButton()
		{
			return _sendButtonComponent.Block();
		}

		/// <summary>
		/// The request button picks its animated badge state from the model of its last SetData, so
		/// SetData has to run before this.
		/// </summary>
		public void AnimateBadges()
		{
			_requestFromFriendButtonComponent.AnimateBadge();
			_requestButtonComponent.AnimateBadge();
			_sendButtonComponent.AnimateBadge();
		}

		public IDisposable BlockRequestFromFriendButton()
		{
			return _requestFromFriendButtonComponent.Block();
		}

		/// <summary>
		/// The dropdown and gifting components remove their input manager handlers here, which
		/// would otherwise stay subscribed after the row is gone.
		/// </summary>
		protected override void OnDispose()
		{
			_requestFromFriendButtonComponent.Dispose();
			_requestDropdownComponent.Dispose();
			_sendButtonComponent.Dispose();
			_giftingComponent.Dispose();

			base.OnDispose();
		}

		/// <summary>
		/// Collapsing first hides an open request board, which raises Collapsed and empties the
		/// request-from-friend tooltip, and only then is the owner told.
		/// </summary>
		private void OnRequestClicked()
		{
			_requestDropdownComponent.Collapse();
			RequestClicked();
		}

		private void OnDropdownCollapsed()
		{
			_requestFromFriendButtonComponent.EmptyTooltip();
		}

		private void OnRequestFromFriendClicked()
		{
			_requestDropdownComponent.Collapse();
			RequestFromFriendClicked();
		}
	}
}
