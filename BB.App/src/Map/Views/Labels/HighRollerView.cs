/*
 * Map label for the high-roller city. It exposes a placeholder name, a click callback and a locked
 * state. The bonus button's click calls the stored action with the view's world position, and
 * setting Locked sends the "locked" or "unlocked" event to the high_roller state machine.
 * InitializeComponents finds the nodes by id, each nested under the previous one.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;


namespace BB.App.Map.Views.Labels
{
    [ SceneResource("builtin/hud/map", "high_roller.object") ]
    public class HighRollerView : UiControl,
                                  IHighRollerView
    {
        public HighRollerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Subscribes to _bonus_button, so that field must already be set by
            // InitializeComponents when the constructor body runs.
            _bonus_button.Clicked += OnClick;
        }

        
        public string Placeholder => "bonus_placeholder";

        /// <summary>
        /// Write-only. The last action assigned replaces any earlier one.
        /// </summary>
        public Action<Vector2D> ClickAction { set => _clickAction = value; }
        /// <summary>
        /// The title is ignored; assignments have no effect.
        /// </summary>
        public string Title { set { } }
        public bool Locked
        {
            set
            {
                // True sends "locked" and false sends "unlocked", each applied immediately and
                // without waiting for the state change.
                if ( value ) { High_roller_Locked(); }
                else { High_roller_Unlocked(); }
            }
        }

        protected override void OnDispose()
        {
            // Clears the action so a click after disposal invokes nothing.
            _clickAction = null;
        }
        

        private void OnClick()
        {
            // Passes the world-space position of this view's content. When no action has been set,
            // the click does nothing.
            _clickAction?.Invoke(Content.TransformModel.WorldTransform.Position);
        }
    

        // wrapper over _high_roller state "locked".
        private void High_roller_Locked() { _high_roller.StateMachine.SendEvent("locked"); }

        private Task High_roller_Locked_Async() { return SendEventAsync(_high_roller, "locked"); }

        // wrapper over _high_roller state "unlocked".
        private void High_roller_Unlocked() { _high_roller.StateMachine.SendEvent("unlocked"); }

        private Task High_roller_Unlocked_Async() { return SendEventAsync(_high_roller, "unlocked"); }

        // wrapper over _bonus_button state "up".
        private void Bonus_button_Up() { _bonus_button.StateMachine.SendEvent("up"); }

        private Task Bonus_button_Up_Async() { return SendEventAsync(_bonus_button, "up"); }

        // Common functions.
        protected override void InitializeComponents()
        {
            // Each node is looked up under the one before it, in this order: high_roller, then
            // bonus_button inside it, then placeholder inside the button. The base call comes
            // after all three lookups.
            _high_roller = _rootNode.FindById<ControlNode>("high_roller");
            _bonus_button = _high_roller.FindById<ButtonNode>("bonus_button");
            _placeholder = _bonus_button.FindById<ContainerNode>("placeholder");
            base.InitializeComponents();
        }
        
        private Action<Vector2D> _clickAction;
        
        private ControlNode _high_roller;
        private ButtonNode _bonus_button;
        private ContainerNode _placeholder;
    }
}
