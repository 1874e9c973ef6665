/*
 * Builds the animation actions for one card slot in a pack opening: activation, collecting a
 * sticker, joker, reward or duplicate, and hiding or flying the card away. The constructor looks
 * up the card-type state holder and the card placeholder under the root node. Setup must run
 * before any builder, because every builder reads Card, and the last-card and glow branches read
 * _isLast and _glowStates. Each builder returns an action made from card-type state changes, glow
 * state changes and the card's own collect action, so the caller chooses when to run it. The
 * sticker and joker hide paths share one helper that flies the card content to a destination for
 * as long as the hide step lasts.
 */
using BB.Assets;
using BB.Features.PickPack.Views.Cards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal class CardViewAnimationComponent : ICardViewAnimationComponent
    {
        private readonly IControlComponentHolder _cardTypeStates;
        private readonly ControlNode             _rootNode;

        private readonly ContainerNode           _cardPlaceholder;

        /// <summary>
        /// Supplied by Setup rather than found under the root node, so it stays null until Setup
        /// runs and every glow branch depends on that call.
        /// </summary>
        private IControlComponentHolder _glowStates;
        /// <summary>
        /// Marks the last card of the pack: hide builders then also hide the glow, and the joker
        /// hide skips its glow re-show step.
        /// </summary>
        private bool                    _isLast;

        public CardViewAnimationComponent(
            ControlNode rootNode)
        {
            _rootNode = rootNode;

            _cardTypeStates  = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_type");
            _cardPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("card_ph");
        }

        /// <summary>
        /// Assigned only in Setup; the builders dereference it, so Setup must come first.
        /// </summary>
        public ICardView Card { get; private set; }

        /// <summary>
        /// Stores the flag and glow holder read by the hide builders, and attaches the card view
        /// under the placeholder so its animations play inside this slot.
        /// </summary>
        public void Setup(
            ICardView cardView,
            bool isLast,
            IControlComponentHolder glowStates)
        {
            _isLast = isLast;
            Card    = cardView;
            _cardPlaceholder.AddChild(Card);
            _glowStates = glowStates;
        }

        /// <summary>
        /// A pattern match chooses the state: a sticker card with ViewType StickerWithJoker gets
        /// "make_active_new", and any other card, including non-sticker cards, gets "make_active".
        /// </summary>
        public AbstractAction GetMakeActiveAction()
        {
            return Card is IStickerCardView
                    {
                        ViewType: StickerCardViewType.StickerWithJoker
                    } ?
                       _rootNode
                          .ChangeStateAndWait("make_active_new") :
                       _rootNode
                          .ChangeStateAndWait("make_active");
        }

        /// <summary>
        /// The isJoker flag is passed in rather than read from the card, and it alone picks the
        /// private joker or plain sticker builder.
        /// </summary>
        public AbstractAction GetStickerCollectAction(bool isJoker)
        {
            return isJoker ?
                       GetJokerCollectAction() :
                       GetStickerCollectAction();
        }

        public AbstractAction GetStickerHideAction(bool isJoker, AbstractNode flyDestinationNode)
        {
            return isJoker ?
                       GetJokerHideAction(flyDestinationNode) :
                       GetStickerHideAction(flyDestinationNode);
        }

        /// <summary>
        /// Runs the reward collect state, then the card's own collect action, then the hide step,
        /// in that order. For the last card the hide step also runs "hide_glow" in parallel, so the
        /// glow goes away with the final card.
        /// </summary>
        public AbstractAction GetRewardCollectAction()
        {
            var hideAction = _cardTypeStates
                            .ChangeStateAndWait("reward_hide");

            if (_isLast)
            {
                hideAction = new ParallelInterval(
                    _cardTypeStates.ChangeStateAndWait("reward_hide"),
                    _glowStates.ChangeStateAndWait("hide_glow")
                );
            }

            return new Sequence(
                _cardTypeStates
                   .ChangeStateAndWait("reward_collect"),
                Card.GetCollectAction(),
                hideAction
            );
        }

        /// <summary>
        /// Only the card-type state change; unlike the reward path, the card's own collect action
        /// is not included here.
        /// </summary>
        public AbstractAction GetDuplicateCollectAction()
        {
            return _cardTypeStates
                  .ChangeStateAndWait("dublicate_collect");
        }

        /// <summary>
        /// Returns the bare hide state for a non-last card and pairs it with the glow hide for the
        /// last one, the same rule the reward and sticker hides follow.
        /// </summary>
        public AbstractAction GetDuplicateHideAction()
        {
            var hideAction = _cardTypeStates
                            .ChangeStateAndWait("dublicate_hide");

            if (_isLast)
            {
                hideAction = new ParallelInterval(
                    hideAction,
                    _glowStates.ChangeStateAndWait("hide_glow")
                );
            }

            return hideAction;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the card given to Setup is not a RewardCardView.
        /// The steps run in order: reward collect state, show the balance, fly the card content to
        /// the balance destination node, set the new balance while its update action plays, hide
        /// the balance, then the hide step.
        /// </summary>
        public AbstractAction GetPointsCollectAction(IBalanceComponent balanceComponent, int newBalance)
        {
            var card = (RewardCardView) Card;

            var hideAction = _cardTypeStates
                            .ChangeStateAndWait("reward_hide");

            if (_isLast)
            {
                hideAction = new ParallelInterval(
                    hideAction,
                    _glowStates.ChangeStateAndWait("hide_glow")
                );
            }

            return new Sequence(
                _cardTypeStates
                   .ChangeStateAndWait("reward_collect"),
                new FuncAction(balanceComponent.Show),
                card.GetPointsCollectAction(Card.Content, balanceComponent.BalanceUpdateDestinationNode),
                new Parallel(
                    new FuncAction(() =>
                    {
                        // Inside a lambda, so the balance text changes when this step is reached
                        // and not when the action is built.
                        balanceComponent
                           .SetBalance(newBalance.ToCommaSeparatedString());
                    }),
                    balanceComponent.GetUpdateAction()
                ),
                new FuncAction(balanceComponent.Hide),
                hideAction
            );
        }

        /// <summary>
        /// The sticker state and the card's collect action run side by side, not one after the
        /// other.
        /// </summary>
        private AbstractAction GetStickerCollectAction()
        {
            return new Parallel(
                _cardTypeStates
                   .ChangeStateAndWait("sticker_collect"),
                Card.GetCollectAction()
            );
        }

        /// <summary>
        /// Two stages run in order: the glow goes to "joker_show" while the card type plays
        /// "joker_collect", then the glow goes to "joker_transform" while the card type plays its
        /// own "joker_transform" and the card's collect action. The glow changes are wrapped in
        /// FuncAction so they happen when their stage starts, not at build time.
        /// </summary>
        private AbstractAction GetJokerCollectAction()
        {
            return new Sequence(
                    new Parallel(
                        new FuncAction(
                            () => { _glowStates.ToState("joker_show"); }
                        ),
                        _cardTypeStates
                           .ChangeStateAndWait("joker_collect")
                    ),
                    new Parallel(
                        new FuncAction(
                            () => { _glowStates.ToState("joker_transform"); }
                        ),
                        _cardTypeStates
                           .ChangeStateAndWait("joker_transform"),
                        Card.GetCollectAction()
                    )
            );
        }

        private AbstractAction GetStickerHideAction(AbstractNode flyDestinationNode)
        {
            var hideAction = _cardTypeStates
                            .ChangeStateAndWait("sticker_hide");

            if (_isLast)
            {
                hideAction = new ParallelInterval(
                    hideAction,
                    _glowStates.ChangeStateAndWait("hide_glow")
                );
            }

            return GetStickerHideFlyAction(hideAction, flyDestinationNode);
        }

        /// <summary>
        /// For a card that is not last, the glow hides and then plays "show_glow", so it is shown
        /// again afterwards; for the last card it only hides. This glow step then runs in parallel
        /// with the card type's "joker_hide" before the fly is added.
        /// </summary>
        private AbstractAction GetJokerHideAction(AbstractNode flyDestinationNode)
        {
            var hideAction = _glowStates.ChangeStateAndWait("joker_hide");

            if (!_isLast)
            {
                hideAction = new SequenceInterval(
                    hideAction,
                    _glowStates.ChangeStateAndWait("show_glow")
                );
            }

            hideAction = new ParallelInterval(
                hideAction,
                _cardTypeStates.ChangeStateAndWait("joker_hide")
            );

            return GetStickerHideFlyAction(hideAction, flyDestinationNode);
        }

        /// <summary>
        /// The fly takes its duration from the hide action and runs in parallel with it, so the
        /// card content reaches the destination as the hide ends. It moves Card.Content from its
        /// current parent toward flyDestinationNode, linear in both position and time.
        /// </summary>
        private AbstractAction GetStickerHideFlyAction(AbstractIntervalAction hideAction, AbstractNode flyDestinationNode)
        {
            var flyAction = new MoveFromToObjectAction(Card.Content, Card.Content.Parent, flyDestinationNode)
                           .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                           .WithTimeFunction(Monosyne.Utils.Tweeners.Linear.LinearOnUnitIntervalDelegate)
                           .WithDuration(hideAction.DurationInMilliseconds);
            return new Parallel(hideAction, flyAction);
        }
    }
}
