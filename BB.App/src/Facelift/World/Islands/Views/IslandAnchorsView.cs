/*
 * Shows and hides a left and a right anchor overlay and reports clicks on either through a single
 * Clicked event. Each anchor is a ControlNode switched between named states. Both buttons feed the
 * same event, so a listener cannot tell which side was clicked.
 */
using System;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandAnchorsView : ContentView, IIslandAnchorsView
    {
        private readonly ControlNode _rightAnchorControl;
        private readonly ControlNode _leftAnchorControl;

        /// <summary>
        /// Starts with an empty handler, so Clicked() can be invoked without a null check.
        /// </summary>
        public event Action Clicked = delegate { };

        public IslandAnchorsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rightAnchorControl = FindAndSubscribe("anchor_right_stm");
            _leftAnchorControl = FindAndSubscribe("anchor_left_stm");
        }

        public void Show(AnimationDirection direction)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    _leftAnchorControl.ToState("show");
                    break;
                case AnimationDirection.Right:
                    _rightAnchorControl.ToState("show");
                    break;
                default:
                    // Only Left and Right have an anchor; any other direction throws.
                    throw new NotSupportedException(direction.ToString());
            }
        }

        public void Hide()
        {
            Hide(_leftAnchorControl);
            Hide(_rightAnchorControl);
        }

        /// <summary>
        /// An anchor in the empty state is left as it is, so the hide transition plays only for
        /// anchors in some other state.
        /// </summary>
        private static void Hide(ControlNode controlNode)
        {
            if (!controlNode.InState("empty"))
            {
                controlNode.ToState("hide");
            }
        }

        private ControlNode FindAndSubscribe(string anchorNode)
        {
            // Looks up the anchor node and its anchor_btn child, and forwards the button's click
            // to Clicked.
            var controlNode = Content.FindByIdAndVerify<ControlNode>(anchorNode);
            controlNode.FindByIdAndVerify<ButtonNode>("anchor_btn").Clicked += () => Clicked();

            return controlNode;
        }
    }
}
