/*
 * Map lock label for a city. It turns an AnimationDirection into the matching room_lock state for
 * the lock's appearance and opening, and into the left or right key placeholder node. RightToLeft
 * maps to the "left" states and placeholder, and LeftToRight maps to the "right" ones. Any other
 * value throws ArgumentOutOfRangeException. The state machine node and both placeholders are found
 * by id when components are initialized.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;


namespace BB.App.Map.Views.Labels
{
    [ SceneResource("builtin/hud/map", "room_lock.object") ]
    public class LockView : UiControl, 
                            ILockView

    {
        /// <summary>
        /// State names are shared by the direction switches and the wrapper methods so both send
        /// identical strings.
        /// </summary>
        private const string LockOpenLeftState = "lock_open_left";
        private const string LockOpenRightState = "lock_open_right";
        private const string LockAppearLeftState = "lock_anim_left";
        private const string LockAppearRightState = "lock_anim_right";

        public LockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
        
        public new string Placeholder => "lock_placeholder";

        /// <summary>
        /// Sends the "default" event without waiting, returning the lock to its resting state.
        /// </summary>
        public void SetDefault() { Room_lock_Default(); }

        /// <summary>
        /// The task completes when room_lock reaches the chosen state, and the stop token is passed
        /// through. For example, RightToLeft targets "lock_anim_left".
        /// </summary>
        public Task ShowAppearanceAnimationAsync(AnimationDirection direction, CancellationToken stopToken)
        {
            switch ( direction )
            {
                case AnimationDirection.RightToLeft: return _room_lock.ToStateAsync(LockAppearLeftState, stopToken);
                case AnimationDirection.LeftToRight: return _room_lock.ToStateAsync(LockAppearRightState, stopToken);
                default: throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Follows the same direction mapping as the appearance animation: RightToLeft targets
        /// "lock_open_left" and LeftToRight targets "lock_open_right".
        /// </summary>
        public Task ShowUnlockAnimationAsync(AnimationDirection direction, CancellationToken stopToken)
        {
            switch ( direction )
            {
                case AnimationDirection.RightToLeft: return _room_lock.ToStateAsync(LockOpenLeftState, stopToken);
                case AnimationDirection.LeftToRight: return _room_lock.ToStateAsync(LockOpenRightState, stopToken);
                default: throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Returns the node the key should fly to. The direction must match the one used for the
        /// appearance and unlock animations, so the key lands on the side that opens.
        /// </summary>
        public AbstractNode GetKeyPlaceholder(AnimationDirection direction)
        {
            switch ( direction )
            {
                case AnimationDirection.RightToLeft: return _key_big_placeholder_left;
                case AnimationDirection.LeftToRight: return _key_big_placeholder_right;
                default: throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        // wrapper over _room_lock state "default".
        private void Room_lock_Default() { _room_lock.StateMachine.SendEvent("default"); }

        private Task Room_lock_Default_Async() { return SendEventAsync(_room_lock, "default"); }

        // wrapper over _room_lock state "lock_anim_right".
        private void Room_lock_LockAnimRight() { _room_lock.StateMachine.SendEvent(LockAppearRightState); }

        private Task Room_lock_LockAnimRight_Async()
        {
            return SendEventAsync(_room_lock, LockAppearRightState);
        }

        // wrapper over _room_lock state "lock_anim_left".
        private void Room_lock_LockAnimLeft() { _room_lock.StateMachine.SendEvent(LockAppearLeftState); }

        private Task Room_lock_LockAnimLeft_Async() { return SendEventAsync(_room_lock, LockAppearLeftState); }

        // wrapper over _room_lock state "lock_open_right".
        private void Room_lock_LockOpenRight() { _room_lock.StateMachine.SendEvent(LockOpenRightState); }

        private Task Room_lock_LockOpenRight_Async()
        {
            return SendEventAsync(_room_lock, LockOpenRightState);
        }

        // wrapper over _room_lock state "lock_open_left".
        private void Room_lock_LockOpenLeft() { _room_lock.StateMachine.SendEvent(LockOpenLeftState); }

        private Task Room_lock_LockOpenLeft_Async() { return SendEventAsync(_room_lock, LockOpenLeftState); }

        // Common functions.
        protected override void InitializeComponents()
        {
            // Both placeholders are searched for under room_lock, not the root, so they must be
            // descendants of that node in the scene. The base call comes after the lookups.
            _room_lock = _rootNode.FindById<ControlNode>("room_lock");
            _key_big_placeholder_right = _room_lock.FindById<ContainerNode>("key_big_placeholder_right");
            _key_big_placeholder_left = _room_lock.FindById<ContainerNode>("key_big_placeholder_left");
            base.InitializeComponents();
        }

        private ControlNode _room_lock;
        private ContainerNode _key_big_placeholder_right;
        private ContainerNode _key_big_placeholder_left;
    }
}
