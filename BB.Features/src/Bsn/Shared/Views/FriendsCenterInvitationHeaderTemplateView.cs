/*
 * Template view for a header row in the invitation table. It extracts the root's layers as the
 * scroll item's views and sizes the item from its content bounds. SetData switches the root's
 * state to match the header's SeparatorType.
 */
using System.Collections.Generic;

using BB.Assets;
using BB.Features.Bsn.Shared.Models;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;

using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Shared.Views
{
    public class FriendsCenterInvitationHeaderTemplateView : UiControl, IDataView<FriendsCenterInvitationHeaderDataModel>
    {
        private readonly IReadOnlyList<AbstractNode> _views;

        private readonly ControlNode _rootNodeStates;

        public FriendsCenterInvitationHeaderTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.ExtractLayersForScrollItem(out _views);
            // The root must be a ControlNode, because otherwise this field is null and SetData
            // throws.
            _rootNodeStates = rootNode as ControlNode;
        }

        public void SetData(FriendsCenterInvitationHeaderDataModel model, int tag = 0)
        {
            // Invitation selects "new", and any other SeparatorType selects "pending".
            var state = model.Type == SeparatorType.Invitation ? "new" : "pending";

            _rootNodeStates.ToState(state);
        }

        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// Item size follows the current bounds of the content, not a fixed value.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();
    }
}
