/*
 * Drives the ship's cannon: it turns the cannon body toward a target node and fires a cannonball
 * that travels to that target. The constructor looks up the body, the cannonball and their state
 * holders in the scene. It also turns the body's "core_appear" scene event into a private C#
 * event. ShootAsync chains three steps: it switches the cannon to "shoot", waits for that event,
 * then moves the cannonball from its placeholder to the target over the length of the cannonball's
 * "fire" state. Both the aim and the shot are stepped by the frame pulse taken from the root node.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.Events;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateCannonComponent : IPirateCannonComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly ContainerNode _cannon;
        private readonly ContainerNode _cannonball;
        private readonly IControlComponentHolder _cannonStates;
        private readonly IControlComponentHolder _cannonballStates;
        private readonly AbstractNode _cannonballOriginPlaceholder;
        private readonly IFramePulse _framePulse;

        /// <summary>
        /// Starts as an empty delegate so it can be raised with no null check. ShootAsync
        /// subscribes to it only while it waits for the cannonball to appear.
        /// </summary>
        private event Action OnCannonballAppear = delegate {};

        public PirateCannonComponent([NotNull] ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _cannon = rootNode.FindById<ContainerNode>("body");
            _cannonStates = rootNode.FindById<IControlComponentHolder>("cannon");
            _cannonball = rootNode.FindById<ContainerNode>("core");
            _cannonballStates = rootNode.FindById<IControlComponentHolder>("core");
            _cannonballOriginPlaceholder = rootNode.FindById("core_ph");
            // The handler is registered once here. Every "core_appear" event from the cannon body
            // raises OnCannonballAppear, even when no shot is waiting for it.
            _cannon.AddEventHandler("core_appear", _ => OnCannonballAppear());

            _framePulse = rootNode.GetFramePulse();
        }

        public Task ShootAsync([NotNull] AbstractNode target, CancellationToken cancellationToken)
        {
            // The flight time is read from the "fire" state, so the movement lasts as long as that
            // state's animation.
            var animationDurationMs = StateUtils.FindStateDuration(_cannonballStates, "fire");

            // Built before the flow starts but run only in its last step. It moves linearly in
            // both space and time, from the placeholder's position to the target's.
            var movementAction = new MoveFromToObjectAction(_cannonball, _cannonballOriginPlaceholder, target)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(animationDurationMs);

            // The steps run in order. The cannon state is set synchronously, then the flow awaits
            // the next "core_appear" event, and only then does the movement start. The
            // cancellation token passed in is handed to each awaited step.
            return new Flow(cancellationToken, "Pirate Cannon Shoot Animation")
                .WithVoid(
                    // Start shoot
                    () => StateUtils.ToState(_cannonStates, "shoot"))
                .WithTask(
                    // Wait cannonball appear
                    () => TaskUtils.FromEventSafe(
                        e => OnCannonballAppear += e,
                        e => OnCannonballAppear -= e,
                        cancellationToken))
                .WithTask(
                    // Play cannonball animation
                    () => movementAction.StartActionAsync(_framePulse, cancellationToken))
                .Run();
        }

        public Task DirectCannonToTargetAsync(
            AbstractNode target,
            int rotationDurationMs,
            float rotationRatio,
            CancellationToken cancellationToken)
        {
            // Converts the target's world position into the root node's local space, so the vector
            // runs from the root's origin to the target.
            var vectorToTarget = _rootNode.CalculateWorldToLocal(target.TransformModel.WorldTransform.Position);

            var origin = Vector2D.Zero;
            var radiansToTarget = Vector2D.Angle(ref origin, ref vectorToTarget);
            // The angle is offset by a quarter turn before use, so a raw angle of 0 becomes π/2.
            radiansToTarget += (float) Math.PI / 2f;

            // rotationRatio scales the final absolute angle. For example, an offset angle of π/2
            // with a ratio of 0.5 turns the cannon to π/4 over rotationDurationMs.
            var rotateAction = new RotateToRadiansObjectAction(_cannon, radiansToTarget * rotationRatio, rotationDurationMs);
            return rotateAction.StartActionAsync(_framePulse, cancellationToken);
        }
    }
}
