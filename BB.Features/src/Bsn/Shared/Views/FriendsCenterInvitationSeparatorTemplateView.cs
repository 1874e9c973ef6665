/*
 * Template view for a separator row. It only supplies the extracted layers and the content-bound
 * size to the table. SetData does nothing because the separator model carries no data.
 */
using System.Collections.Generic;

using BB.Assets;
using BB.Features.Bsn.Shared.Models;
using BB.UI.ModelView;

using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Shared.Views
{
    public class FriendsCenterInvitationSeparatorTemplateView : UiControl, IDataView<FriendsCenterInvitationSeparatorDataModel>
    {
        private readonly IReadOnlyList<AbstractNode> _views;

        public FriendsCenterInvitationSeparatorTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            rootNode.ExtractLayersForScrollItem(out _views);
        }

        public void SetData(FriendsCenterInvitationSeparatorDataModel model, int tag = 0)
        {
        }

        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// The row's size is the bounding size of its content.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();
    }
}
