/*
 * Animates a pack from arrival to opening. The "pack_reveal_cont" states step through show_pack,
 * start_open, fly, finish_open and hide_pack, and each step returns an action that waits for its
 * state. AddCardViews builds an animation component for each card. These components share one glow
 * state holder and are reached through Cards. The purchase type set earlier decides whether the
 * fly step also moves the pack and hides the purchase indication. A separate action resets the
 * progress bar and its number label together.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.PickPack.Views.Cards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Views.Packs
{
    internal class RevealingPackView : PackViewBase, IRevealingPackView
    {
        /// <summary>
        /// Makes an animation component for a card's button node. It is called once for each card
        /// view added.
        /// </summary>
        private readonly Func<ControlNode, ICardViewAnimationComponent> _cardViewAnimationComponentFactory;

        private readonly IControlComponentHolder _glowStates;

        private readonly IControlComponentHolder _cardsPurchaseStates;

        private readonly IControlComponentHolder _collectStates;

        private readonly IControlComponentHolder _purchaseStates;

        private readonly List<ICardViewAnimationComponent> _cardViewAnimationComponents = new List<ICardViewAnimationComponent>();

        /// <summary>
        /// Until SetPurchaseType runs, this holds the enum's default value, and GetFlyAction reads
        /// it.
        /// </summary>
        private PackPurchaseType _purchaseType;

        public RevealingPackView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ControlNode, ICardViewAnimationComponent> cardViewAnimationComponentFactory)
            : base(rootNode, contentManager)
        {
            _cardViewAnimationComponentFactory = cardViewAnimationComponentFactory;

            _collectStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pack_reveal_cont");
            _purchaseStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("purchase_state_anim");
            _cardsPurchaseStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_purchase_cont");
            _glowStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_glow");
        }

        public IReadOnlyList<ICardViewAnimationComponent> Cards => _cardViewAnimationComponents.AsReadOnly();

        public AbstractAction GetShowAction()
        {
            return StateUtils.ChangeStateAndWait(_collectStates, "show_pack");
        }

        public AbstractAction GetHideAction()
        {
            return StateUtils.ChangeStateAndWait(_collectStates, "hide_pack");
        }

        public void ShowPurchaseTypeIndication()
        {
            StateUtils.ToState(_purchaseStates, "show");
        }

        /// <summary>
        /// Keeps the type for GetFlyAction before the base class handles it.
        /// </summary>
        public override void SetPurchaseType(PackPurchaseType type)
        {
            _purchaseType = type;
            base.SetPurchaseType(type);
        }

        /// <summary>
        /// The layout state is named after the card count, so three views select "card_3". Each
        /// button node is found by the card's own Index, not by its position in the list, so the
        /// Index values must match the button ids. Only the final element is set up with isLast
        /// true. Components are appended, so a second call adds to the earlier ones.
        /// </summary>
        public void AddCardViews(IReadOnlyList<ICardView> views)
        {
            StateUtils.ToState(_cardsPurchaseStates, $"card_{views.Count}");
            for (var i = 0; i < views.Count; i++)
            {
                var cardView = views[i];
                var isLast = i == (views.Count - 1);

                var buttonNode = _rootNode.FindByIdAndVerify<ControlNode>($"card_{cardView.Index}_action");
                var component = _cardViewAnimationComponentFactory(buttonNode);
                component.Setup(cardView, isLast, _glowStates);
                _cardViewAnimationComponents.Add(component);
            }
        }

        public AbstractIntervalAction GetCollectAction()
        {
            return StateUtils.ChangeStateAndWait(_collectStates, "start_open");
        }

        /// <summary>
        /// For premium packs, three things run in parallel: the purchase indication hides, the fly
        /// state plays, and the content moves linearly from its parent to the destination. The move
        /// takes the fly state's duration so both finish together. Other purchase types play only
        /// the fly state.
        /// </summary>
        public AbstractIntervalAction GetFlyAction(AbstractNode destinationNode)
        {
            var flyStatesAction = StateUtils.ChangeStateAndWait(_collectStates, "fly");
            
            if (_purchaseType == PackPurchaseType.Premium)
            {
                return new ParallelInterval(
                    StateUtils.ChangeStateAndWait(_purchaseStates, "hide"),
                    flyStatesAction,
                    new MoveFromToObjectAction(Content, Content.Parent, destinationNode)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                        .WithDuration(flyStatesAction.DurationInMilliseconds));
            }
            
            return flyStatesAction;
        }

        /// <summary>
        /// Bar and label animate over the same duration. The label starts from the bar's current
        /// value cast to int, which truncates it. For example, a bar at 7 reset to 0 over 500 ms
        /// takes both from 7 to 0 together.
        /// </summary>
        public AbstractAction GetProgressResetAction(int newProgress, float updateDurationMs)
        {
            return new Parallel(
                    new AnimateProgressBarValueAction(ProgressBar, newProgress, updateDurationMs, MathHelper.LinearFloatInterpolationDelegate),
                    new AnimateTextLabelIntValueAction(ProgressBarCurrentValueText, (int) ProgressBar.Numeric.Value, newProgress, updateDurationMs, MathHelper.LinearIntInterpolationDelegate)
                );
        }

        public AbstractIntervalAction GetLandAction()
        {
            return StateUtils.ChangeStateAndWait(_collectStates, "finish_open");
        }
    }
}
