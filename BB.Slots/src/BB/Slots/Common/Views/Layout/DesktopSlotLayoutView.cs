/*
 * Wraps the desktop layout scene and exposes its six containers through ISlotLayoutView so that
 * other views can be placed into them. InitializeComponents looks up each container by id in the
 * scene root. The constructor then puts a ScalableNode inside the machine and collections
 * containers, and the matching properties hand out those scalable nodes instead of the raw
 * containers. The other four properties return the scene nodes directly. The private
 * Experience_container methods send the default, show and hidden events to the experience
 * container's state machine, either at once or as a Task through SendEventAsync.
 */
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Fsm;
using PackageAttributes;
using Monosyne.Scene.V3.Layout;
using BB.Assets.Nodes;

namespace BB.Slots.Common.Views.Layout
{
    [SceneResource("builtin/slots/layout", "desktop.object")]
    public class DesktopSlotLayoutView: SlotViewBase, ISlotLayoutView
    {
        public ContainerNode BackgroundContainer => _background_container;
        public ContainerNode ExperienceContainer => _experience_container;
        public ContainerNode MachineContainer => _machineScalableContainer;
        public ContainerNode TopUiContainer => _top_ui_container;
        public ContainerNode CollectionsContainer => _collectionsScalableContainer;
        public ContainerNode ChatContainer => _chat_container;

        /// <summary>
        /// Both are created once in the constructor as children of _machine_container and
        /// _collections_container. Anything added through MachineContainer or CollectionsContainer
        /// ends up inside these nodes, not directly in the layout elements.
        /// </summary>
        private readonly ScalableNode _machineScalableContainer;
        private readonly ScalableNode _collectionsScalableContainer;

        private ControlNode _background_container;
        private BoundsLayoutElementNode _machine_container;
        private ControlNode _experience_container;
        private BoundsLayoutElementNode _top_ui_container;
        private BoundsLayoutElementNode _collections_container;
        private ControlNode _chat_container;

        public DesktopSlotLayoutView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
            // This runs after the base constructor, so _machine_container and
            // _collections_container must already be non-null here, filled in by
            // InitializeComponents. Both wrappers use a minScale of 0.8.
            _machineScalableContainer = new ScalableNode(root.Game, minScale: 0.8f);
            _machine_container.AddChild(_machineScalableContainer);

            _collectionsScalableContainer = new ScalableNode(root.Game, minScale: 0.80f);
            _collections_container.AddChild(_collectionsScalableContainer);
        }

        #region Scene graph events handling area

        #region Experience_container events

        private void Experience_container_Default()
        {
            _experience_container.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Experience_container_Default_Async()
        {
            // Sends the same event as the synchronous version, but through the base class's
            // SendEventAsync, so the caller gets a Task to await.
            return SendEventAsync(_experience_container, "default");
        }

        private void Experience_container_Show()
        {
            _experience_container.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Experience_container_Show_Async()
        {
            return SendEventAsync(_experience_container, "show");
        }

        private void Experience_container_Hidden()
        {
            _experience_container.StateMachine.SendEvent("hidden");
        }

        private System.Threading.Tasks.Task Experience_container_Hidden_Async()
        {
            return SendEventAsync(_experience_container, "hidden");
        }

        #endregion
        protected override void InitializeComponents()
        {
            _background_container = _rootNode.FindById<ControlNode>("background_container");
            _machine_container = _rootNode.FindById<BoundsLayoutElementNode>("machine_container");
            _experience_container = _rootNode.FindById<ControlNode>("experience_container");
            _top_ui_container = _rootNode.FindById<BoundsLayoutElementNode>("top_ui_container");
            _collections_container = _rootNode.FindById<BoundsLayoutElementNode>("collections_container");
            _chat_container = _rootNode.FindById<ControlNode>("chat_container");
            base.InitializeComponents();
        }

        #endregion
    }
}
