/*
 * Base for a Bezier movement that also manages scene membership. A subclass supplies the node
 * through MovedObject. When the action runs, the node is added to _parentNode, moved along each
 * segment in turn with optional rotation and scaling, then removed and reset. Begin builds and
 * starts the action tree, Update steps it with the last update time, and End ends it. Begin must
 * come first, since only it assigns _moveAction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.Common.Actions
{
    public abstract class BezierMovementActionBase : AbstractAction
    {
        /// <summary>
        /// Parent container that MovedObject joins while the animation plays and leaves when it
        /// ends.
        /// </summary>
        private readonly ContainerNode _parentNode;
        private readonly MovementParams[] _movementParams;
        private AbstractAction _moveAction;

        /// <summary>
        /// Subclasses pass the parent and segment list. MovedObject is not read here, only when
        /// Begin builds the tree.
        /// </summary>
        protected BezierMovementActionBase(
            ContainerNode parentNode,
            MovementParams[] movementParams)
        {
            _parentNode = parentNode;
            _movementParams = movementParams;
        }

        public override void Begin()
        {
            // A new tree is built on every Begin. MovedObject is read again for each action, so it
            // must return the intended node by then.
            _moveAction = CreateActions();
            _moveAction.Begin();

            base.Begin();
        }

        public override void End()
        {
            _moveAction.End();
            base.End();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            return _moveAction.Step(lastupdatetime);
        }

        /// <summary>
        /// Runs as the first step of the sequence, so the node is in the scene before any movement
        /// is applied.
        /// </summary>
        protected virtual void StartAnimation()
        {
            _parentNode.AddChild(MovedObject);
        }

        /// <summary>
        /// Runs after the last segment. The node is removed with its components stopped, then its
        /// angle or scale is reset, but only if some segment rotated or scaled it. An override that
        /// skips the base call keeps the node in the parent.
        /// </summary>
        protected virtual void FinishAnimation()
        {
            _parentNode.RemoveChild(MovedObject, ComponentRemoveMode.StopComponents);

            if (_movementParams.Any(p => p.Rotate))
            {
                MovedObject.TransformModel.Angle = 0f;
            }

            if (_movementParams.Any(p => p.Scale))
            {
                MovedObject.TransformModel.Scale = Vector2D.One;
            }
        }

        /// <summary>
        /// The node to animate. The move, rotate and scale actions and the add/remove steps all
        /// target whatever this returns.
        /// </summary>
        protected abstract AbstractNode MovedObject { get; }

        protected virtual AbstractIntervalAction CreateMoveAction(
            MovementParams moveParams)
        {
            // Only PathPoints[0] to [3] are used. Fewer than four points throws when the tree is
            // built.
            var path = moveParams.PathPoints;
            var moveAction = new CubicBezierMoveAction(
                MovedObject, moveParams.DurationMs,
                path[0], path[1], path[2], path[3])
            {
                DurationInMilliseconds = moveParams.DurationMs
            };
            return moveAction;
        }

        private AbstractAction CreateActions()
        {
            var actions = new List<AbstractIntervalAction>(_movementParams.Length);

            foreach (var movementParams in _movementParams)
            {
                var parallelActions = new List<AbstractIntervalAction>(3);

                parallelActions.Add(CreateMoveAction(movementParams));

                if (movementParams.Rotate)
                {
                    parallelActions.Add(new RotateObjectAction(MovedObject,
                        movementParams.RotationAngle, movementParams.DurationMs,
                        MathHelper.LinearInterpolation));
                }

                if (movementParams.Scale)
                {
                    parallelActions.Add(new ScalingObjectAction(MovedObject,
                        movementParams.ScaleCoeff, movementParams.DurationMs,
                        Vector2D.LinearInterpolation));
                }

                actions.Add(new ParallelInterval(parallelActions));
            }

            // Order is add to parent, then every segment in turn (each with move, rotate and scale
            // in parallel), then remove and reset.
            return new Sequence(
                new FuncIntervalAction(StartAnimation),
                new Sequence(actions),
                new FuncIntervalAction(FinishAnimation));
        }
    }
}
