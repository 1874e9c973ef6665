/*
 * Switcher widget that holds preview cards in numbered "card_ph_" placeholders, forwards its
 * button click as Clicked, and owns the info tooltip. ShowPreviewCards and SwitchCards both place
 * views by position. They differ in the layout state they pick: "card_N" or "anim_N", where N is
 * the view count. SwitchCards also toggles the arrow rotation.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Utils;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal class PreviewCardsSwitcherView : UiControl, IPreviewCardsSwitcherView
    {
        private readonly Dictionary<int, ContainerNode> _cardPlaceholders;
        private readonly IControlComponentHolder _cardsViewsStates;
        private readonly IControlComponentHolder _daubAlertStates;
        private readonly AbstractButtonNode _previewCardsButton;

        /// <summary>
        /// Starts false, so the first SwitchCards plays "rotate_up".
        /// </summary>
        private bool _isArrowUpShown;

        public event Action Clicked = delegate { };
        
        public PreviewCardsSwitcherView(InputManager inputManager, ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _cardsViewsStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_view");
            _cardPlaceholders = _rootNode.FindIndexed<ContainerNode>("card_ph_");

            _daubAlertStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("daub_alert_anim");
            _previewCardsButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("cards_button");

            TooltipNode = _rootNode.FindByIdAndVerify<ContainerNode>("info_tooltip");
            TooltipComponent = new TooltipComponent(
                inputManager, 
                TooltipNode, 
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("info_tooltip"),
                null,
                null,
                null);

            // The tooltip component is owned by this view.
            AddOwnership(TooltipComponent);

            FramePulse = _cardsViewsStates.FramePulse;
            // Forwards to Clicked, which starts as an empty delegate so raising it needs no null
            // check.
            _previewCardsButton.Clicked += () => Clicked();
            
            MiniGameUtils.AddProgressBarScale(rootNode, null, new[] { 1.6666666f, 2.1653333f }, "scale_pbar");
        }

        /// <summary>
        /// Page size used by the controller to split the views.
        /// </summary>
        public int PreviewCardCount => _cardPlaceholders.Count;
        public ITooltipComponent TooltipComponent { get; }
        public ContainerNode TooltipNode { get; }
        public IFramePulse FramePulse { get; }

        /// <summary>
        /// Detaches the views from every placeholder before a new slice is added.
        /// </summary>
        public void RemovePreviewCards() => _cardPlaceholders.ForEach(ph => ph.Value.RemoveAllChildren());

        public void ActivatePreviewCardsSwitcher() => _previewCardsButton.ToState("up");

        public void EnableHighlight() => _daubAlertStates.ToState("blink");

        public void DisableHighlight() => _daubAlertStates.ToState("regular");

        public void ShowPreviewCards(IReadOnlyList<IPreviewCardView> cardViews)
        {
            SetPreviewCards(cardViews);
            // For example, 3 views select state "card_3".
            _cardsViewsStates.ToState("card_" + cardViews.Count);
        }

        public void SwitchCards(IReadOnlyList<IPreviewCardView> cardViews)
        {
            SetPreviewCards(cardViews);
            _cardsViewsStates.ToState("anim_" + cardViews.Count);
            RotateArrow();
        }

        /// <summary>
        /// View i goes into placeholder i, so the views must not outnumber the placeholders.
        /// </summary>
        private void SetPreviewCards(IReadOnlyList<IPreviewCardView> cardViews) => cardViews.ForEach((c, i) => _cardPlaceholders[i].AddChild(c));

        /// <summary>
        /// The names alternate per call: rotate_up, rotate_down, rotate_up, and so on.
        /// </summary>
        private void RotateArrow()
        {
            var animStateName = _isArrowUpShown ? "rotate_down" : "rotate_up";
            _daubAlertStates.ToStateSafe(animStateName);

            _isArrowUpShown = !_isArrowUpShown;
        }
    }
}
