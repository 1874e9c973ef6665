/*
 * Moves one node along a chain of cubic Bezier segments, optionally rotating and scaling it during
 * each segment. Begin builds a new action tree from the parameter array and starts it. In that
 * tree each MovementParams becomes a parallel group of a move plus optional rotate and scale
 * actions, and the groups run in order. Update passes the last update time to the tree and reports
 * done when the tree's Step does. End ends the tree. Begin must run before Update or End, because
 * _moveAction is only assigned there.
 */
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.Common.Actions
{
    public class BezierMovementAction : AbstractAction
    {
        /// <summary>
        /// The node is moved directly; this action never adds or removes it from the scene.
        /// </summary>
        private readonly AbstractNode _objectToMove;
        private readonly MovementParams[] _movementParams;
        private AbstractAction _moveAction;

        public BezierMovementAction(
            AbstractNode objectToMove,
            params MovementParams[] movementParams)
        {
            _objectToMove = objectToMove;
            _movementParams = movementParams;
        }

        public override void Begin()
        {
            // The tree is rebuilt on every Begin, so restarting the action creates fresh child
            // actions.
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
        /// Runs once after the last segment. Angle resets to 0 only if some segment rotated, and
        /// scale resets to Vector2D.One only if some segment scaled; otherwise both are left as the
        /// movement left them.
        /// </summary>
        private void RestoreObject()
        {
            if (_movementParams.Any(p => p.Rotate))
            {
                _objectToMove.TransformModel.Angle = 0f;
            }
            if (_movementParams.Any(p => p.Scale))
            {
                _objectToMove.TransformModel.Scale = Vector2D.One;
            }
        }

        /// <summary>
        /// Can be overridden to use a different movement per segment; the result runs in parallel
        /// with that segment's rotate and scale actions.
        /// </summary>
        protected virtual AbstractIntervalAction CreateMoveAction(
            MovementParams moveParams)
        {
            // Only indices 0 to 3 of PathPoints are read. An array shorter than four throws
            // IndexOutOfRangeException while the tree is built in Begin.
            var path = moveParams.PathPoints;
            var moveAction = new CubicBezierMoveAction(
                _objectToMove, moveParams.DurationMs,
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
                // Capacity 3 fits the move plus optional rotation and scaling. All three actions
                // get the same DurationMs, so they finish together.
                var parallelActions = new List<AbstractIntervalAction>(3);

                parallelActions.Add(CreateMoveAction(movementParams));

                if (movementParams.Rotate)
                {
                    parallelActions.Add(new RotateObjectAction(_objectToMove,
                        movementParams.RotationAngle, movementParams.DurationMs,
                        MathHelper.LinearInterpolation));
                }

                if (movementParams.Scale)
                {
                    parallelActions.Add(new ScalingObjectAction(_objectToMove,
                        movementParams.ScaleCoeff, movementParams.DurationMs,
                        Vector2D.LinearInterpolation));
                }

                actions.Add(new ParallelInterval(parallelActions));
            }

            // The inner Sequence plays the segments one after another. RestoreObject follows, so
            // the reset happens only after every segment is done.
            return new Sequence(
                new Sequence(actions),
                new FuncIntervalAction(RestoreObject));
        }
    }
}
