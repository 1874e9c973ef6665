/*
 * Mobile counterpart of the desktop layout view. It finds the same six containers by id in
 * InitializeComponents, but the constructor wraps five of them in ScalableNode children and
 * exposes those, so only BackgroundContainer returns a raw scene node. The machine wrapper uses a
 * minScale of 0.9 and the other four use 0.8. ExperienceContainer hands out the nested scalable
 * node, while the Experience_container event methods still send default, show and hidden to the
 * underlying control node's state machine, either at once or through SendEventAsync.
 */
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Fsm;
using System.Linq;
using PackageAttributes;
using Monosyne.Scene.V3.Layout;
using BB.Assets.Nodes;

namespace BB.Slots.Common.Views.Layout
{
    [SceneResource("builtin/slots/layout", "mobile@.object")]
    public class MobileSlotLayoutView: SlotViewBase, ISlotLayoutView
    {
        public ContainerNode BackgroundContainer => _background_container;
        public ContainerNode ExperienceContainer => _expScalableContainer;
        public ContainerNode MachineContainer => _machineScalableContainer;
        public ContainerNode TopUiContainer => _topUiScalableContainer;
        public ContainerNode CollectionsContainer => _collectionsScalableContainer;
        public ContainerNode ChatContainer => _chatScalableContainer;

        /// <summary>
        /// Each is created once in the constructor and parented under its matching scene container.
        /// The public container properties return these nodes, so anything added through
        /// ISlotLayoutView sits inside a scalable wrapper.
        /// </summary>
        private readonly ScalableNode _expScalableContainer;
        private readonly ScalableNode _chatScalableContainer;
        private readonly ScalableNode _topUiScalableContainer;
        private readonly ScalableNode _collectionsScalableContainer;
        private readonly ScalableNode _machineScalableContainer;

        private ControlNode _background_container;
        private BoundsLayoutElementNode _machine_container;
        private ControlNode _experience_container;
        private BoundsLayoutElementNode _top_ui_container;
        private BoundsLayoutElementNode _collections_container;
        private ControlNode _chat_container;

        public MobileSlotLayoutView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
            // The experience wrapper goes into the first ContainerNode child of
            // experience_container, not into the container itself. First throws
            // InvalidOperationException if the scene has no such child. Like the lines below, this
            // needs InitializeComponents to have filled in the fields by the time the base
            // constructor returns.
            var verticalContainer = _experience_container.Children.OfType<ContainerNode>().First();
            _expScalableContainer = new ScalableNode(root.Game, minScale: 0.80f);
            verticalContainer.AddChild(_expScalableContainer);
            
            _chatScalableContainer = new ScalableNode(root.Game, minScale: 0.80f);
            _chat_container.AddChild(_chatScalableContainer);
            
            // The machine wrapper uses a minScale of 0.9, higher than the 0.8 used by the other
            // wrappers here and by the desktop machine wrapper.
            _machineScalableContainer = new ScalableNode(root.Game, minScale: 0.9f);
            _machine_container.AddChild(_machineScalableContainer);

            _topUiScalableContainer = new ScalableNode(root.Game, minScale: 0.80f);
            _top_ui_container.AddChild(_topUiScalableContainer);

            _collectionsScalableContainer = new ScalableNode(root.Game, minScale: 0.80f);
            _collections_container.AddChild(_collectionsScalableContainer);
        }

        #region Scene graph events handling area

        #region Experience_container events

        /// <summary>
        /// These events go to _experience_container itself, so the state machine is on the control
        /// node even though ExperienceContainer exposes the nested scalable node.
        /// </summary>
        private void Experience_container_Default()
        {
            _experience_container.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Experience_container_Default_Async()
        {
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
