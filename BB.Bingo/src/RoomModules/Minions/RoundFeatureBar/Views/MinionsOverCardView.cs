/*
 * Shows minion creatures over a bingo card and plays their actions. A dictionary maps each
 * creature id to its current square node and view. ShowCreatureReleaseAsync adds an entry, moves
 * and teleports replace it, and a death removes it; every other action indexes it, so an id must
 * be released before it can act. While a creature is being released it sits under
 * "minions_source". After landing or moving it is reparented to a "dot_{index}" square at zero
 * local offset. The sequences run as Flow steps, with translations driven by the generator's
 * FramePulse.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal class MinionsOverCardView : UiControl, IMinionsOverCardView
    {
        private readonly ContainerNode _creatureReleaseNode;
        /// <summary>
        /// Indexing with an unknown id throws KeyNotFoundException, and Add with an id already
        /// present throws ArgumentException.
        /// </summary>
        private readonly IDictionary<int, MinionsCreatureModel> _creatureModels;
        #region Implementation of IMinionsOverCardView

        public MinionsOverCardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _creatureReleaseNode = rootNode.FindByIdAndVerify<ContainerNode>("minions_source");
            _creatureModels = new Dictionary<int, MinionsCreatureModel>();
            GeneratorComponent = new MinionsGeneratorComponent(rootNode);
        }

        public IMinionsGeneratorComponent GeneratorComponent { get; }

        public Task ShowCreatureReleaseAsync(IMinionsCreatureView view, int creatureId, int squareIndex, int durationMs, bool isFastMode, CancellationToken cancellationToken)
        {
            var squareNode = _rootNode.FindByIdAndVerify<ContainerNode>($"dot_{squareIndex}");
            // The entry is stored before the animation starts, so the id is registered even if the
            // release is later cancelled.
            _creatureModels.Add(creatureId, new MinionsCreatureModel(squareNode, view));
            _creatureReleaseNode.AddChild(view);

            // Plays the release animation first. The land animation then runs together with a move
            // from the source node to the square over durationMs. Only then is the view reparented
            // and set to its default state.
            return new Flow(cancellationToken, "ShowReleaseCreatureFlow")
                .WithTask(() => view.ShowReleaseStateAsync(isFastMode, cancellationToken))
                .WithTasks(() => new[]
                {
                    view.ShowLandStateAsync(isFastMode, cancellationToken),
                    ActionUtils.StartActionAsync(ActionHelpers.GetMoveAction(view.Content, squareNode, durationMs, _creatureReleaseNode), GeneratorComponent.FramePulse, cancellationToken),
                })
                .WithVoid(() =>
                {
                    // Moving the view under the square is what lets later moves and daubs start
                    // from the square's position.
                    UpdateCreaturePosition(view, squareNode);
                    view.ShowDefaultState();
                })
                .Run();
        }

        /// <summary>
        /// Unlike tease, reward and collect, no cancellation check comes before the view is removed
        /// with its children disposed and the entry deleted.
        /// </summary>
        public async Task ShowDieActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken)
        {
            var creatureView = _creatureModels[creatureId].CreatureView;

            await creatureView.ShowDieStateAsync(isFastMode, cancellationToken);
            ((IContentView)creatureView).RemoveFromParent(ComponentRemoveMode.AndDisposeChildren);
            _creatureModels.Remove(creatureId);
        }

        public async Task ShowTeaseActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken)
        {
            var creatureView = _creatureModels[creatureId].CreatureView;

            await creatureView.ShowTeaseStateAsync(isFastMode, cancellationToken);

            // On cancellation the view is left in the tease state instead of returning to default;
            // the reward and collect methods follow the same pattern.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            creatureView.ShowDefaultState();
        }

        public async Task ShowRewardActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken)
        {
            var creatureView = _creatureModels[creatureId].CreatureView;

            await creatureView.ShowRewardStateAsync(isFastMode, cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            creatureView.ShowDefaultState();
        }

        public async Task ShowCollectActionAsync(int creatureId, bool isFastMode, CancellationToken cancellationToken)
        {
            var creatureView = _creatureModels[creatureId].CreatureView;

            await creatureView.ShowCollectStateAsync(isFastMode, cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            creatureView.ShowDefaultState();
        }

        public async Task ShowMoveActionAsync(
            int creatureId,
            int toSquareIndex,
            int moveDurationMs,
            bool isFastMode,
            CancellationToken cancellationToken)
        {
            var model = _creatureModels[creatureId];
            var creatureView = model.CreatureView;
            var fromSquareNode = model.SquareNode;

            // Looks up the target square by the same "dot_{index}" id scheme used on release.
            var toSquareNode = _rootNode.FindByIdAndVerify<ContainerNode>($"dot_{toSquareIndex}");
            var fromPosition = fromSquareNode.TransformModel.Position;
            var toPosition = toSquareNode.TransformModel.Position;
            // Uses the two squares' own transform positions to get an angle in degrees, which
            // MinionsUtils maps to a direction name for the animation.
            var angle = MathHelper.ToDegrees(Vector2D.Angle(ref fromPosition, ref toPosition));
            string direction = MinionsUtils.GetMoveDirection(angle);

            // Subscribes to ReadyToMove before the move animation starts, so the event cannot fire
            // unobserved.
            var prepareToMoveTask = TaskUtils.FromEventSafe(action => creatureView.ReadyToMove += action,
                action => creatureView.ReadyToMove -= action, cancellationToken);
            // Placeholder only; the first Flow step replaces it before the WhenAll lambda reads
            // it.
            Task moveTask = Task.CompletedTask;

            // Starts the move animation without waiting, waits for ReadyToMove, then waits for
            // both the translation to the target square and the end of the animation.
            await new Flow(cancellationToken, "AnimationMoveFlow")
                .WithVoid(() => moveTask = creatureView.ShowMoveStateAsync(isFastMode, direction, cancellationToken))
                .WithTask(() => prepareToMoveTask)
                .WithTask(() => Task.WhenAll(
                    ActionUtils.StartActionAsync(ActionHelpers.GetMoveAction(creatureView.Content, toSquareNode,
                        moveDurationMs), GeneratorComponent.FramePulse, cancellationToken),
                    moveTask))
                .Run();

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            UpdateCreaturePosition(creatureView, toSquareNode);
            creatureView.ShowDefaultState();
            // Records the new square so the next move or daub starts from there.
            _creatureModels[creatureId] = new MinionsCreatureModel(toSquareNode, creatureView);
        }

        public Task ShowDaubActionAsync(
            IMinionsDaubEffectView daubEffectView,
            int creatureId,
            ICardCell cell,
            bool isFastMode,
            CancellationToken cancellationToken)
        {
            var model = _creatureModels[creatureId];
            var creatureView = model.CreatureView;
            var fromSquareNode = model.SquareNode;

            // Uses world positions here, unlike ShowMoveActionAsync, because the target is a card
            // cell outside the square nodes.
            var fromPosition = fromSquareNode.TransformModel.WorldTransform.Position;
            var toPosition = cell.View.WorldPosition;
            var angle = MathHelper.ToDegrees(Vector2D.Angle(ref fromPosition, ref toPosition));
            string direction = MinionsUtils.GetDaubDirection(angle);

            // As with moves, ReadyToDaub is subscribed to before ShowDaubStateAsync starts.
            var effectTask = TaskUtils.FromEventSafe(action => creatureView.ReadyToDaub += action, 
                action => creatureView.ReadyToDaub -= action, cancellationToken);
            var daubTask = Task.CompletedTask;

            // The effect and the end of the daub animation both start after ReadyToDaub; the model
            // is unchanged because the creature stays on its square.
            return new Flow(cancellationToken, "AnimationDaubFlow")
                .WithVoid(() => daubTask = creatureView.ShowDaubStateAsync(isFastMode, direction, cancellationToken))
                .WithTask(() => effectTask)
                .WithTask(() => Task.WhenAll(
                    daubEffectView.ShowAsync(cancellationToken),
                    daubTask))
                .WithVoid(() => creatureView.ShowDefaultState())
                .Run();
        }
        
        public async Task ShowTeleportActionAsync(
            IMinionsCreatureView newCreatureView,
            int creatureId,
            int toSquareIndex,
            bool isFastMode,
            CancellationToken cancellationToken)
        {
            var model = _creatureModels[creatureId];
            var creatureView = model.CreatureView;
            var toSquareNode = _rootNode.FindByIdAndVerify<ContainerNode>($"dot_{toSquareIndex}");
            // The new view is placed on the target square before both teleport animations run
            // together, the old one with true and the new one with false.
            toSquareNode.AddChild(newCreatureView);

            await Task.WhenAll(
                creatureView.ShowTeleportStateAsync(isFastMode, true, cancellationToken),
                newCreatureView.ShowTeleportStateAsync(isFastMode, false, cancellationToken));
            
            // On cancellation both views stay on screen and the entry still points to the old
            // view.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            ((IContentView)creatureView).RemoveFromParent(ComponentRemoveMode.AndDisposeChildren);
            newCreatureView.ShowDefaultState();
            // The id now refers to the new view, so later actions animate the teleported creature.
            _creatureModels[creatureId] = new MinionsCreatureModel(toSquareNode, newCreatureView);
        }

        #endregion
        
        #region Private methods
        
        /// <summary>
        /// JustRemove detaches without disposing, so the same view can be re-added; a zero position
        /// puts it at the square's origin.
        /// </summary>
        private void UpdateCreaturePosition(IMinionsCreatureView view, ContainerNode squareNode)
        {
            ((IContentView)view).RemoveFromParent(ComponentRemoveMode.JustRemove);
            squareNode.AddChild(view);
            view.Content.TransformModel.Position = Vector2D.Zero;
        }

        #endregion
    }
}
