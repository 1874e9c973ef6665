/*
 * Drives one item frame in the big win wheels scene. It resolves the frame's nodes once, holds a
 * remote collection item view inside an icon placeholder, and switches two state machines: one for
 * how the frame appears and one for a "new" label. Callers add the item, then pick static or
 * animated display with Show and turn the label on or off. Each public call sends exactly one
 * named event, synchronously, to the matching control node.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots;
using BB.Slots.Common.Views;
using BB.Slots.Features.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SceneResource("external/features/slots/win_wheels", "frame.object")]
    public class BigWinWheelsItemFrameView : SlotViewBase, IBigWinWheelsItemFrameView
    {
        private ControlNode _frame_animation;
        private RenderStatesNode _icon_content;
        private ContainerNode _icon_placeholder;
        private ControlNode _new_label;

        public BigWinWheelsItemFrameView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager) { }

        /// <summary>
        /// Measured from the placeholder's bounding rectangle, so it gives the size of the node
        /// that items are added to, not the outer frame node.
        /// </summary>
        public Size Size => _icon_placeholder.BoundingRect.Size();

        /// <summary>
        /// The item becomes a child of the placeholder and is also registered with the view through
        /// AddOwnership.
        /// </summary>
        public void AddItem(RemoteResourceNode<ICollectionItemView> item)
        {
            _icon_placeholder.AddChild(item);
            AddOwnership(item);
        }

        /// <summary>
        /// True sends "show" and false sends "hide" to the label's state machine, and nothing waits
        /// for the transition to finish.
        /// </summary>
        public void ToggleNewLabel(bool isEnabled)
        {
            if (isEnabled)
                New_label_Show();
            else
                New_label_Hide();
        }

        public void Show(bool isAnimated)
        {
            if (isAnimated)
                Frame_animation_ShowAnimated();
            else
                Frame_animation_ShowStatic();
        }

        #region State Machine: frame_animation

        #region Hide

        private void Frame_animation_Hide()
        {
            _frame_animation.StateMachine.SendEvent("hide");
        }

        private Task Frame_animation_Hide_Async()
        {
            return SendEventAsync(_frame_animation, "hide");
        }

        #endregion

        #region ShowStatic

        private void Frame_animation_ShowStatic()
        {
            _frame_animation.StateMachine.SendEvent("show_static");
        }

        private Task Frame_animation_ShowStatic_Async()
        {
            return SendEventAsync(_frame_animation, "show_static");
        }

        #endregion

        #region ShowAnimated

        private void Frame_animation_ShowAnimated()
        {
            _frame_animation.StateMachine.SendEvent("show_animated");
        }

        private Task Frame_animation_ShowAnimated_Async()
        {
            return SendEventAsync(_frame_animation, "show_animated");
        }

        #endregion

        #endregion

        #region State Machine: new_label

        #region Hide

        private void New_label_Hide()
        {
            _new_label.StateMachine.SendEvent("hide");
        }

        private Task New_label_Hide_Async()
        {
            return SendEventAsync(_new_label, "hide");
        }

        #endregion

        #region Show

        private void New_label_Show()
        {
            _new_label.StateMachine.SendEvent("show");
        }

        private Task New_label_Show_Async()
        {
            return SendEventAsync(_new_label, "show");
        }

        #endregion

        #endregion

        /// <summary>
        /// Each lookup searches inside the node found just before it, so the order matters:
        /// frame_animation first, then icon_content, then the placeholder and the label inside it.
        /// The base call comes last, after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _frame_animation = _rootNode.FindById<ControlNode>("frame_animation");
            _icon_content = _frame_animation.FindById<RenderStatesNode>("icon_content");
            _icon_placeholder = _icon_content.FindById<ContainerNode>("icon_placeholder");
            _new_label = _icon_content.FindById<ControlNode>("new_label");

            base.InitializeComponents();
        }
    }
}
