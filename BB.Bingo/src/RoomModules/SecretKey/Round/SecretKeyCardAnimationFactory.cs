/*
 * Builds the two timed actions played when a secret key cell is daubed: a pick effect placed at
 * the cell, and a key icon that flies from the cell's button to a target node. Each method loads
 * its view through the secret key views factory. If the load was cancelled or the token fired, it
 * returns a zero-length empty action. Otherwise it wraps the animation in steps that attach the
 * view to the given parent before playing, then destroy and dispose it afterwards. Both views are
 * scaled by the card's layout scale so they match the card's size on screen.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using BB.MonosyneExt.Actions;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Features.Resources;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    internal class SecretKeyCardAnimationFactory : ISecretKeyCardAnimationFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISecretKeyCardViewsAbstractFactory _cardViewsAbstractFactory;

        public SecretKeyCardAnimationFactory(ICreateResourceCommand createResourceCommand, ISecretKeyCardViewsAbstractFactory cardViewsAbstractFactory)
        {
            _createResourceCommand = createResourceCommand;
            _cardViewsAbstractFactory = cardViewsAbstractFactory;
        }

        /// <summary>
        /// The pick effect is placed at the cell's world position, converted into the render node's
        /// local space, and then plays the view's own play action.
        /// </summary>
        public async Task<AbstractIntervalAction> GetSecretKeyDaubedAnimationAsync(ICardCell cell, ICardView cardView, ContainerNode renderNode, CancellationToken cancellationToken)
        {
            const string dauberStickObject = "item_pick.object";
            var result = await _cardViewsAbstractFactory.CreateAsync<IPlayableContentView>(dauberStickObject, cancellationToken);
            // Both flags are checked because the load can complete just as the token is cancelled.
            // Either way, a zero-length action is returned instead of null, so callers can still
            // sequence the result.
            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new EmptyIntervalAction(0f);
            }

            return CreateAction(result.Result, result.Result.PlayAction, renderNode, cardView.LayoutScale, cell.View.WorldPosition);
        }

        public async Task<AbstractAction> GetFlyingKeyFromCellToIconAsync(ICardCell cell, ICardView cardView,
                ContainerNode parentNode, ContainerNode target, CancellationToken cancellationToken)
        {
            const string keyView = "item_icon.object";
            var result = await _cardViewsAbstractFactory.CreateAsync<RemoteResourceContentView>(keyView, cancellationToken);
            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new EmptyIntervalAction(0f);
            }

            var iconView = result.Result;
            iconView.Scale(cardView.LayoutScale);
            // The flight starts at the cell's button node and ends at the target node. The icon is
            // scaled before the sequence runs.
            var flyingAnimation = new SecretKeyFlyingAnimation(iconView, cell.View.Button, target);
            // The icon is added to the parent before it moves. It is removed with Destroy and then
            // disposed only after the flight has played.
            return new Sequence(
                    new FuncAction(() => parentNode.AddChild(iconView), true),
                    flyingAnimation.Animate(),
                    new FuncAction(() => parentNode.RemoveChild(iconView, ComponentRemoveMode.Destroy), true),
                    new FuncAction(() => iconView.Dispose(), true)
            );
        }

        private static AbstractIntervalAction CreateAction(IContentView view, AbstractIntervalAction playAction, ContainerNode parentNode, Vector2D scale,
                Vector2D worldPosition)
        {
            view.Scale(scale);
            // The local position is computed and applied when the action is built, not when it
            // starts playing.
            var localPosition = parentNode.CalculateWorldToLocal(worldPosition);
            view.Content.TransformModel.Position = localPosition;
            // Attach, play, then remove with Destroy and dispose in one final step, so the view
            // exists in the scene only while its play action runs.
            return new SequenceInterval(
                    new FuncIntervalAction(() => parentNode.AddChild(view), true),
                    playAction,
                    new FuncIntervalAction(() =>
                    {
                        parentNode.RemoveChild(view, ComponentRemoveMode.Destroy);
                        view.Dispose();
                    }, true)
            );
        }
    }
}
