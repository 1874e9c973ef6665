/*
 * Template view for the empty-requests row. It only hands its extracted layers and content-bound
 * size to the table. SetData is empty because the model has no fields.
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
    public class FriendsCenterNoRequestsTemplateView : UiControl, IDataView<FriendsCenterNoRequestsDataModel>
    {
        private readonly IReadOnlyList<AbstractNode> _views;

        public FriendsCenterNoRequestsTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.ExtractLayersForScrollItem(out _views);
        }

        public void SetData(FriendsCenterNoRequestsDataModel model, int tag = 0)
        {
        }

        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// The row's size is the bounding size of its content.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();
    }
}
