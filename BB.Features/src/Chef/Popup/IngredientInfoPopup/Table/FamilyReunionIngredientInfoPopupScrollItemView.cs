/*
 * Ingredient info scroll item that adds a request-from-friend button and a request dropdown to the
 * base item. Clicking request or request-from-friend first collapses the dropdown. Collapsing the
 * dropdown clears the friend button's tooltip. Friend-button clicks are forwarded through
 * RequestFromFriendClicked.
 */
using System;
using BB.Features.Chef.Popup.Common.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal class FamilyReunionIngredientInfoPopupScrollItemView : ChefIngredientInfoPopupScrollItemView,
        IFamilyReunionIngredientInfoPopupScrollItemView
    {
        private readonly IChefRequestDropdownComponent _requestDropdownComponent;
        private readonly IChefRequestIngredientFromFriendButtonComponent _requestFromFriendButtonComponent;

        public FamilyReunionIngredientInfoPopupScrollItemView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory,
            Func<ContainerNode, IChefRequestIngredientButtonComponent> requestButtonComponentFactory,
            Func<ContainerNode, IChefSendIngredientButtonComponent> sendButtonComponentFactory,
            Func<AbstractNode, IChefIngredientInfoComponent> ingredientInfoComponentFactory,
            Func<AbstractNode, IChefIngredientGiftingComponent> giftingComponentFactory,
            Func<AbstractNode, IChefIngredientInfoDishesTableComponent> dishesTableComponentFactory,
            Func<ContainerNode, IChefRequestIngredientFromFriendButtonComponent> requestFromFriendButtonComponentFactory,
            Func<ContainerNode, IChefRequestDropdownComponent> requestCheckBoxComponentFactory)
            : base(rootNode, contentManager, signatureComponentFactory, requestButtonComponentFactory,
                sendButtonComponentFactory, ingredientInfoComponentFactory, giftingComponentFactory,
                dishesTableComponentFactory)
        {
            // Both extra components are created on the same root node as the base components.
            _requestFromFriendButtonComponent = requestFromFriendButtonComponentFactory.Invoke(rootNode);
            _requestFromFriendButtonComponent.Clicked += OnRequestFromFriendClicked;

            _requestDropdownComponent = requestCheckBoxComponentFactory.Invoke(rootNode);
            // The dropdown is created from the factory passed in as
            // requestCheckBoxComponentFactory.
            _requestDropdownComponent.Collapsed += OnDropdownCollapsed;
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action RequestFromFriendClicked = () => { };

        /// <summary>
        /// The base data is set first, then the same model is passed to the friend button.
        /// </summary>
        public override void SetData(ChefIngredientInfoPopupItemViewModel model, int tag = 0)
        {
            base.SetData(model, tag);
            _requestFromFriendButtonComponent.SetData(model);
        }

        /// <summary>
        /// The friend button badge animates before the base badges.
        /// </summary>
        public override void AnimateBadges()
        {
            _requestFromFriendButtonComponent.AnimateBadge();
            base.AnimateBadges();
        }

        /// <summary>
        /// Returns the button's IDisposable, which the caller keeps.
        /// </summary>
        public IDisposable BlockRequestFromFriendButton() => _requestFromFriendButtonComponent.Block();

        /// <summary>
        /// Collapses the dropdown before the base request handling runs.
        /// </summary>
        protected override void OnRequestClicked()
        {
            _requestDropdownComponent.Collapse();
            base.OnRequestClicked();
        }

        /// <summary>
        /// The two extra components are disposed before the base view.
        /// </summary>
        protected override void OnDispose()
        {
            _requestFromFriendButtonComponent.Dispose();
            _requestDropdownComponent.Dispose();

            base.OnDispose();
        }

        private void OnDropdownCollapsed() => _requestFromFriendButtonComponent.EmptyTooltip();

        /// <summary>
        /// Collapses the dropdown first, then notifies subscribers.
        /// </summary>
        private void OnRequestFromFriendClicked()
        {
            _requestDropdownComponent.Collapse();
            RequestFromFriendClicked();
        }
    }
}
