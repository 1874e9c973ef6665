/*
 * Base class for reward "fly" actions. When the action begins, it builds one sequence: attach the
 * flying node to the current state view, run each movement leg in order, then detach it. Each leg
 * runs a Bezier move in parallel with an optional rotation and an optional scaling, all taken from
 * its MovementParams. Subclasses supply FlyObject and can override the start, finish and move
 * steps. The sequence is rebuilt on each Begin and is stepped by Update and ended by End.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.Room.Common.Sounds;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal abstract class RewardFlyActionBase : RoundSummaryViewAction
    {
        private readonly MovementParams[] _movementParams;
        protected IBingoRoomSoundsPlayer SoundPlayer { get; }
        private AbstractAction _moveAction;

        protected RewardFlyActionBase(IRoundSummaryView view, IBingoRoomSoundsPlayer soundPlayer, MovementParams[] movementParams) : base(view)
        {
            _movementParams = movementParams;
            SoundPlayer = soundPlayer;
        }
        protected abstract ContainerNode FlyObject { get; }
        public override void Begin()
        {
            // The sequence is built here, not in the constructor, because subclasses assign
            // FlyObject in their own constructors after this base constructor has run.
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

        protected virtual void StartAnimation()
        {
            // The node is attached only when the first step of the sequence runs, so it is not
            // visible before the fly starts.
            View.CurrentStateView.Content.AddChild(FlyObject);
        }

        protected virtual void FinishAnimation()
        {
            View.CurrentStateView.Content.RemoveChild(FlyObject);

            // The angle is reset when any leg rotated, even if that was only an earlier leg. For
            // example, with legs [rotate, no rotate] the reset still happens, which returns the
            // node to a neutral pose for later use.
            if (_movementParams.Any((p) => p.Rotate))
            {
                FlyObject.TransformModel.Angle = 0;
            }

            if (_movementParams.Any((p) => p.Scale))
            {
                FlyObject.TransformModel.Scale = Vector2D.One;
            }
        }

        protected virtual AbstractIntervalAction CreateMoveAction(MovementParams moveParams)
        {
            Vector2D[] pathPoints = moveParams.PathPoints;
            // A fixed duration of 350 is used for every leg's move, while rotation and scaling use
            // p.DurationMs. PathPoints must hold at least four points: start, two control points
            // and end.
            return new CubicBezierMoveAction(FlyObject, 350f, pathPoints[0], pathPoints[1], pathPoints[2], pathPoints[3]);
        }

        private AbstractAction CreateActions()
        {
            // This is the capacity for at most three parallel parts per leg: move, rotate and
            // scale.
            const int animationUnits = 3;
            var actions = new AbstractIntervalAction[_movementParams.Length];
            for (int index = 0; index < _movementParams.Length; index++)
            {
                var p = _movementParams[index];
                var flyAnimationActions = new List<AbstractIntervalAction>(animationUnits);
                flyAnimationActions.Add(CreateMoveAction(p));
                if (p.Rotate)
                {
                    flyAnimationActions.Add(new RotateObjectAction(
                        FlyObject,
                        p.RotationAngle,
                        p.DurationMs,
                        MathHelper.LinearInterpolation));
                }

                if (p.Scale)
                {
                    flyAnimationActions.Add(new ScalingObjectAction(
                        FlyObject,
                        p.ScaleCoeff,
                        p.DurationMs,
                        Vector2D.LinearInterpolation));
                }
                // A leg's move, rotation and scaling run together. The legs themselves then run
                // one after another in array order.
                actions[index] = new ParallelInterval(flyAnimationActions);
            }

            // The start and finish callbacks wrap the legs, so the node is attached before the
            // first leg runs and detached after the last one.
            return new Sequence(
                new FuncIntervalAction(StartAnimation, true),
                new Sequence(actions),
                new FuncIntervalAction(FinishAnimation, true));
        }
    }
}
