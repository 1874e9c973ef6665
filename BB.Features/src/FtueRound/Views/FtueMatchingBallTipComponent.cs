/*
 * Runs the two-step matching-ball tutorial tip. ShowAsync moves the ball and its first matching
 * cell into the tip's own layers, marks the cell with sun and finger effects, shows step_1 and
 * waits for that cell to be daubed. The effects and the cell move are then released and step_2 is
 * shown. The ball stays in its layer until the caller's completion task finishes.
 */
namespace BB.Features.FtueRound.Views
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Core.Utils;
    using Models;
    using Monosyne;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class FtueMatchingBallTipComponent
    {
        private const string TipNodeId = "matchingNumberTip2";

        private readonly AbstractNode _rootNode;
        private readonly IControlComponentHolder _tipControl;
        private readonly ContainerNode _ballLayer;
        private readonly ContainerNode _cellLayer;
        private readonly ControlNode _sunControl;
        private readonly ControlNode _fingerControl;

        public FtueMatchingBallTipComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
            _tipControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>(TipNodeId);
            var tipNode = _rootNode.FindByIdAndVerify<AbstractNode>(TipNodeId);
            _ballLayer = tipNode.FindByIdAndVerify<ContainerNode>("ball_plc");
            _cellLayer = tipNode.FindByIdAndVerify<ContainerNode>("cell_plc");
            _sunControl = tipNode.FindByIdAndVerify<ControlNode>("sun_effect");
            _fingerControl = tipNode.FindByIdAndVerify<ControlNode>("finger");
        }

        public async Task ShowAsync(FtueBall ballModel, Func<Task> completeTaskFunc)
        {
            // First throws InvalidOperationException if the ball has no matching cells.
            var cellModel = ballModel.MatchingCells.First();
            AbstractNode ballNode = FtueTutorialNodeUtils.FindBallNodeByIndex(_rootNode, ballModel.Index);
            AbstractNode cellNode = FtueTutorialNodeUtils.FindCellNodeByIndex(
                FtueTutorialNodeUtils.FindCardNodeByIndex(_rootNode, cellModel.Card.Index), cellModel.LinearIndex);

            // The using blocks dispose in reverse order of creation: finger, sun, cell, and the
            // ball only after completeTaskFunc.
            using (ballNode.SwapParentSavingPosition(_ballLayer))
            {
                using (cellNode.SwapParentSavingPosition(_cellLayer))
                using (AttachEffectModal(_sunControl, cellNode))
                using (AttachEffectModal(_fingerControl, cellNode))
                {
                    _tipControl.ToState("step_1");
                    // The awaited task comes from the cell's Daubed event, which these callbacks
                    // attach to and detach from.
                    await TaskUtils.FromEvent<FtueCell>(
                        subscribe: (value) => { cellModel.Daubed += value; },
                        unSubscribe: (value) => { cellModel.Daubed -= value; });
                }

                _tipControl.ToState("step_2");
                await completeTaskFunc();
            }
        }

        private static IDisposable AttachEffectModal(ControlNode effectControl, AbstractNode cellNode)
        {
            // The cell's world-space centre is converted into the effect parent's local space, so
            // the effect is placed on the cell whatever its parent is.
            effectControl.TransformModel.Position =
                effectControl.Parent.CalculateWorldToLocal(GetWorldCenteredPosition(cellNode));
            effectControl.ToState("show");
            return new Disposable(() => { effectControl.ToState("hide"); });
        }

        private static Vector2D GetWorldCenteredPosition(AbstractNode target)
        {
            // If the parent maps the cell position to world (110, 220) and the bounding rect
            // midpoint is (30, 15), the centre is (140, 235).
            return target.Parent.CalculateLocalToWorld(target.TransformModel.Position) +
                   target.BoundingRect.GetMidpoint();
        }
    }
}
