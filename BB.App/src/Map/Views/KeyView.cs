/*
 * Drives the animation of a single key node on the map HUD. Each public method maps an
 * AnimationDirection (Left or Right) to one of four named states. It then either moves the node to
 * that state asynchronously or reads that state's action duration. HideKeyAnimation instead sends
 * the "default" event synchronously. The node is resolved by id in InitializeComponents, and every
 * public method works on that field, so initialization has to run before any of them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core.Controls;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Associates this view with the key.object resource in the builtin/hud/map folder.
    /// </summary>
    [SceneResource("builtin/hud/map", "key.object")]
    public class KeyView : BB.Assets.UiControl, IKeyView
    {
        public KeyView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {

        }

        /// <summary>
        /// Each string serves as a target state for ToStateAsync and as an event name for
        /// SendEvent, so it has to match a name defined on the key node's state machine.
        /// </summary>
        private const string KeyAppearLeftState = "left_anim";
        private const string KeyAppearRightState = "right_anim";
        private const string KeyRotateLeftState = "left_rotate";
        private const string KeyRotateRightState = "right_rotate";

        /// <summary>
        /// Assigned only in InitializeComponents, and stays null until then.
        /// </summary>
        private ControlNode _key_n;

        /// <summary>
        /// Left goes to "left_anim" and Right goes to "right_anim". Any other enum value throws
        /// ArgumentOutOfRangeException before the node is touched. The returned task is the one
        /// from ToStateAsync, which receives stopToken.
        /// </summary>
        public Task ShowKeyAppearanceAnimationAsync(AnimationDirection direction, CancellationToken stopToken)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    return _key_n.ToStateAsync(KeyAppearLeftState, stopToken);
                case AnimationDirection.Right:
                    return _key_n.ToStateAsync(KeyAppearRightState, stopToken);
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Works like the appear method but uses the rotate states, so Left goes to "left_rotate"
        /// and Right goes to "right_rotate".
        /// </summary>
        public Task ShowKeyRotationAnimationAsync(AnimationDirection direction, CancellationToken stopToken)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    return _key_n.ToStateAsync(KeyRotateLeftState, stopToken);
                case AnimationDirection.Right:
                    return _key_n.ToStateAsync(KeyRotateRightState, stopToken);
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Reads the action duration of the same rotate state that ShowKeyRotationAnimationAsync
        /// would enter for this direction, so a caller can time other work against that rotation.
        /// </summary>
        public float GetKeyRotationAnimationDuration(AnimationDirection direction)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    return _key_n.FindActionDuration(KeyRotateLeftState);
                case AnimationDirection.Right:
                    return _key_n.FindActionDuration(KeyRotateRightState);
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Fire-and-forget: the "default" event is sent synchronously and no task is returned, so
        /// callers cannot await the node's return to its resting state.
        /// </summary>
        public void HideKeyAnimation()
        {
            Key_n_Default();
        }

        private void Key_n_Default()
        {
            _key_n.StateMachine.SendEvent("default");
        }

        /// <summary>
        /// Each private helper below comes in a pair: a synchronous version that sends the event
        /// directly to the node's state machine, and an _Async twin that sends the same event
        /// through the base SendEventAsync.
        /// </summary>
        private Task Key_n_Default_Async()
        {
            return SendEventAsync(_key_n, "default");
        }

        private void Key_n_LeftAnim()
        {
            _key_n.StateMachine.SendEvent(KeyAppearLeftState);
        }

        private Task Key_n_LeftAnim_Async()
        {
            return SendEventAsync(_key_n, KeyAppearLeftState);
        }

        private void Key_n_RightAnim()
        {
            _key_n.StateMachine.SendEvent(KeyAppearRightState);
        }

        private Task Key_n_RightAnim_Async()
        {
            return SendEventAsync(_key_n, KeyAppearRightState);
        }

        private void Key_n_LeftRotate()
        {
            _key_n.StateMachine.SendEvent(KeyRotateLeftState);
        }

        private Task Key_n_LeftRotate_Async()
        {
            return SendEventAsync(_key_n, KeyRotateLeftState);
        }

        private void Key_n_RightRotate()
        {
            _key_n.StateMachine.SendEvent(KeyRotateRightState);
        }

        private Task Key_n_RightRotate_Async()
        {
            return SendEventAsync(_key_n, KeyRotateRightState);
        }

        protected override void InitializeComponents()
        {
            // The node is resolved before base initialization runs.
            _key_n = _rootNode.FindById<ControlNode>("key_n");
            base.InitializeComponents();
        }
    }
}
