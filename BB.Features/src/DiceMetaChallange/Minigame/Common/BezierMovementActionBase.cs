/*
 * Runs an object along one or more cubic Bezier segments, one per RewardMovementParams entry,
 * played in order. Each segment can also rotate and scale the object over the same duration. The
 * object is added to the parent node when the chain starts, and removed and disposed from it when
 * the chain ends. Its angle and scale are reset afterwards if any segment changed them. Subclasses
 * supply the moved node and may override the per-segment move or the start and finish hooks.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Actions;
using Monosyne.Components;

namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    public abstract class BezierMovementActionBase : AbstractAction
    {
        private readonly ContainerNode _parentNode;
        private readonly RewardMovementParams[] _movementParams;

        /// <summary>
        /// Built in Begin rather than in the constructor, so MovedObject is read only when the
        /// action starts.
        /// </summary>
        private AbstractAction _moveAction;

        protected abstract AbstractNode MovedObject { get; }

        protected BezierMovementActionBase(ContainerNode parentNode, RewardMovementParams[] movementParams)
        {
            _parentNode = parentNode;
            _movementParams = movementParams;
        }

        public override void Begin()
        {
            _moveAction = CreateActions();

            _moveAction.Begin();

            base.Begin();
        }

        public override void End()
        {
            _moveAction.End();

            base.End();
        }

        /// <summary>
        /// Progress is delegated to the inner chain, and its Step result decides when this action
        /// finishes.
        /// </summary>
        protected override bool Update(float elapsedtime, float lastupdatetime) => _moveAction.Step(lastupdatetime);

        protected virtual void StartAnimation() => _parentNode.AddChild(MovedObject);

        /// <summary>
        /// Only the movement parameters are checked when resetting, so the angle is reset to 0 and
        /// the scale to one even if another code path changed them.
        /// </summary>
        protected virtual void FinishAnimation()
        {
            _parentNode.RemoveChild(MovedObject, ComponentRemoveMode.DisposeChild);

            if (_movementParams.Any(p => p.Rotate))
                MovedObject.TransformModel.Angle = 0;

            if (_movementParams.Any(p => p.Scale))
                MovedObject.TransformModel.Scale = Vector2D.One;
        }

        /// <summary>
        /// Needs at least four path points: start, two control points and end. The duration is
        /// passed to the constructor and also set through the property.
        /// </summary>
        protected virtual AbstractIntervalAction CreateMoveAction(RewardMovementParams moveParams)
        {
            var path = moveParams.PathPoints;
            var panMoving = new CubicBezierMoveAction(MovedObject,
                                                      moveParams.DurationMs,
                                                      path[0],
                                                      path[1],
                                                      path[2],
                                                      path[3])
            {
                DurationInMilliseconds = moveParams.DurationMs
            };

            return panMoving;
        }

        private AbstractAction CreateActions()
        {
            var actions = new List<AbstractIntervalAction>(_movementParams.Length);
            foreach (var moveParams in _movementParams)
            {
                // A capacity of 3 covers the move plus the optional rotation and scale.
                var animationSequence = new List<AbstractIntervalAction>(3);
                animationSequence.Add(CreateMoveAction(moveParams));

                if (moveParams.Rotate)
                {
                    animationSequence.Add(new RotateObjectAction(
                                              MovedObject,
                                              moveParams.RotationAngle,
                                              moveParams.DurationMs,
                                              MathHelper.LinearInterpolation));
                }

                if (moveParams.Scale)
                {
                    animationSequence.Add(new ScalingObjectAction(MovedObject,
                                                                  moveParams.ScaleCoeff,
                                                                  moveParams.DurationMs,
                                                                  Vector2D.LinearInterpolation));
                }

                // Rotation and scale use the segment's own DurationMs, so within one entry they
                // start and end with the Bezier move.
                actions.Add(new ParallelInterval(animationSequence));
            }

            // The FuncIntervalAction wrappers run the add and remove hooks as steps of the chain,
            // before the first segment and after the last.
            return new Sequence(new FuncIntervalAction(StartAnimation),
                                new Sequence(actions),
                                new FuncIntervalAction(FinishAnimation));
        }
    }
}
