/*
 * Controls the flying symbol through its "item_fly" control node. Its states show the symbol and
 * move it toward a target over the "fly" state's duration. The node's "catchSymbolRequired" event
 * is forwarded as CatchSymbolAnimationRequested.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using CancellationToken = System.Threading.CancellationToken;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views
{
    internal class CommunalSymbolRoundSymbolView : ModFlyAnimView, ICommunalSymbolRoundSymbolView
    {
        private readonly ControlNode _symbolStates;
        
        /// <summary>
        /// The no-op default lets the event be raised without a null check.
        /// </summary>
        public event Action CatchSymbolAnimationRequested = () => { };

        public CommunalSymbolRoundSymbolView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _symbolStates = rootNode.FindByIdAndVerify<ControlNode>("item_fly");
            _symbolStates.AddEventHandler("catchSymbolRequired", _ =>
            {
                CatchSymbolAnimationRequested();
            });
        }

        /// <summary>
        /// The world position is calculated from the root's local position, not read from the world
        /// transform that SetWorldPosition writes.
        /// </summary>
        public Vector2D WorldPosition => _rootNode.CalculateLocalToWorld(_rootNode.TransformModel.Position);

        public Task ShowSymbolAsync(CancellationToken token) =>
            _symbolStates.ToStateAsync("show", token);

        public Task FlyToAsync(AbstractNode targetNode, CancellationToken token)
        {
            _symbolStates.ToState("fly");
            // The move lasts as long as the "fly" state, runs on the node's frame pulse, and can
            // be cancelled through the token.
            return _symbolStates.GetMoveAction(targetNode, _symbolStates.FindStateDuration("fly")).StartActionAsync(_symbolStates.FramePulse, token);
        }

        /// <summary>
        /// This writes the root's world transform directly, for example to put the symbol at the
        /// bar's fly start point.
        /// </summary>
        public void SetWorldPosition(Vector2D worldPosition) => _rootNode.TransformModel.WorldTransform.Position = worldPosition;
    }
}
