/*
 * A tooltip that holds one content view and animates it through two state controls:
 * "tooltip_states" shows and hides the tooltip, and "content_states" slides content sideways. The
 * _content field tracks the view currently parented to the "current_ph" placeholder. SetContent
 * and RemoveContent add and remove that view. SwapContentAsync stages the incoming view in a side
 * placeholder, plays the transition, and then moves the view into the current placeholder. Hiding
 * blocks input at once but raises Hiding only after the tooltip control has left "static".
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.UI;
using BB.UI.Controls;
using BB.Features.Views;

namespace BB.Features.Bsn.Nfc.Views
{
    internal sealed class MiztyTooltipView : Tooltip, IMiztyTooltipView
    {
        private readonly ControlNode _tooltipControl;
        private readonly ControlNode _contentControl;
        private readonly ContainerNode _currentContent;
        private readonly ContainerNode _nextContent;
        private readonly ContainerNode _previousContent;

        private IContentView _content;

        public event Action Hiding = () => { };

        public MiztyTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltipControl = _rootNode.FindByIdAndVerify<ControlNode>("tooltip_states");
            _contentControl = _rootNode.FindByIdAndVerify<ControlNode>("content_states");
            _currentContent = _rootNode.FindByIdAndVerify<ContainerNode>("current_ph");
            _nextContent = _rootNode.FindByIdAndVerify<ContainerNode>("next_ph");
            _previousContent = _rootNode.FindByIdAndVerify<ContainerNode>("prev_ph");

            // Touches outside the tooltip's nodes hide it. With RemoveOnHide off, the node is kept
            // after hiding, so the same instance can be shown again.
            HideOnTouchSettings = TooltipTouchType.OutOfNodes;
            RemoveOnHide = false;
        }

        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }

        /// <summary>
        /// Ignores the requested offset and always returns zero, so the tooltip never shifts from
        /// its laid-out position.
        /// </summary>
        protected override Vector2D HandleOffset(Vector2D offset)
        {
            return Vector2D.Zero;
        }

        public void Appear()
        {
            _tooltipControl.ToState("show");
        }

        public async Task DisappearAsync()
        {
            await _tooltipControl.ToStateAsync("hide");
        }

        public void SetContent(IContentView content)
        {
            _currentContent.AddChild(content);
            _content = content;
        }

        public void RemoveContent()
        {
            // Removes whatever _content currently holds, so it relies on a prior SetContent.
            _currentContent.RemoveChild(_content);
            _content = null;
        }

        public async Task SwapContentAsync(IContentView content, AnimationDirection direction)
        {
            string controlState;
            ContainerNode container;
            switch (direction)
            {
                case AnimationDirection.Left:
                    controlState = "prev";
                    container = _previousContent;
                    break;
                case AnimationDirection.Right:
                    controlState = "next";
                    container = _nextContent;
                    break;
                // Only Left and Right are handled, and any other value throws before any node is
                // touched. For example, Left plays state "prev" using the "prev_ph" placeholder.
                default:
                    throw new NotSupportedException($"{direction} is not supported");
            }

            // The incoming view is parented to the side placeholder before the animation, so it is
            // visible while the transition plays.
            container.AddChild(content);
            await _contentControl.ToStateAsync(controlState);
            container.RemoveChild(content,  ComponentRemoveMode.RemoveSoft);
            // Both the staged view and the outgoing view are soft-removed. The control is then
            // reset to "static" before SetContent re-parents the new view under "current_ph" and
            // updates _content.
            _currentContent.RemoveChild(_content, ComponentRemoveMode.RemoveSoft);
            _contentControl.ToState("static");
            SetContent(content);
        }

        protected override void OnShow()
        {
            _rootNode.BlockEvents = false;
        }

        /// <summary>
        /// This is async void, so the base class does not wait for it. Events are blocked
        /// immediately, but Hiding is raised later, only once the tooltip control is no longer in
        /// "static".
        /// </summary>
        protected override async void OnHide()
        {
            _rootNode.BlockEvents = true;
            await _tooltipControl.WaitForStateAsync("static", WaitForStateCondition.NotInState);
            Hiding();
        }
    }
}
