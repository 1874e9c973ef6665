/*
 * Scene-backed tooltip view for the loot_info_tooltip object. InitializeComponents looks up a
 * state control by id, then finds a text node and a visit button beneath it. SetText writes into
 * the text node. Private helpers send named events to the state machines of the state control and
 * the button, either directly or as an awaitable task through SendEventAsync.
 */
using BB.UI;
using Monosyne.Content;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.UI.Controls;
using PackageAttributes;

namespace BB.Features.LootInformation
{
    [SceneResource("builtin/hud/tooltips", "loot_info_tooltip.object")]
    public class LootInfoTooltip : OneWayTooltip, ILootInfoTooltip
    {

#pragma warning disable CS0649
#pragma warning disable CS0169

        private ControlNode _loot_info_states;

        private Monosyne.Scene.V3.MultilineBitmapTextNode _tf_text;

        private Monosyne.Scene.V3.Widgets.ButtonNode _button_visit;

#pragma warning restore CS0649
#pragma warning restore CS0169

        public LootInfoTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager) { }

        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;

        /// <summary>
        /// Valid only after InitializeComponents has assigned _tf_text; before that the field is
        /// null.
        /// </summary>
        public void SetText(string text)
        {
            _tf_text.SetText(text);
        }

        /// <summary>
        /// The synchronous and _Async helpers send the same event name; the only difference is
        /// whether the caller can await the transition.
        /// </summary>
        private void Loot_info_states_Default()
        {
            _loot_info_states.StateMachine.SendEvent("default");
        }

        private Task Loot_info_states_Default_Async()
        {
            return SendEventAsync(_loot_info_states, "default");
        }

        private void Loot_info_states_VisitOurWebsite()
        {
            _loot_info_states.StateMachine.SendEvent("visit_our_website");
        }

        private Task Loot_info_states_VisitOurWebsite_Async()
        {
            return SendEventAsync(_loot_info_states, "visit_our_website");
        }

        private void Button_visit_Up()
        {
            _button_visit.StateMachine.SendEvent("up");
        }

        private Task Button_visit_Up_Async()
        {
            return SendEventAsync(_button_visit, "up");
        }

        protected override void InitializeComponents()
        {
            _loot_info_states = _rootNode.FindById<ControlNode>("loot_info_states");
            // The text node and the button are searched under the state control, not the root, so
            // they must be its descendants in the scene.
            _tf_text = _loot_info_states.FindById<Monosyne.Scene.V3.MultilineBitmapTextNode>("tf_text");
            _button_visit = _loot_info_states.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button_visit");

            // The fields are assigned before base initialization runs.
            base.InitializeComponents();
        }
    }
}
