/*
 * Container template that holds another sticker template's views in a placeholder next to a
 * description block. SetData switches the description control to "open" and shows the model's
 * description for enabled stickers. For disabled stickers it switches to "find" and shows the
 * default description. DefaultDescription is write-only and is only read on the disabled path, so
 * it should be set before SetData runs for a disabled sticker. Sticker views are moved in and out
 * through a matching pair of methods.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Linq;
using BB.Assets;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal class DescriptiveScrollItemStickerContainerTemplateView : UiControl,
        IDescriptiveStickerTemplateContainerView
    {
        private readonly ContainerNode _stickerTemplatePlaceholder;
        private readonly IControlComponentHolder _descriptionControl;
        private readonly AbstractTextRendererNode _descriptionText;
        private string _defaultDescription;
        public DescriptiveScrollItemStickerContainerTemplateView(ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _stickerTemplatePlaceholder = rootNode.FindById<ContainerNode>("sticker_template_placeholder");
            _descriptionControl = rootNode.FindById<IControlComponentHolder>("description");
            _descriptionText = rootNode.FindById<AbstractTextRendererNode>("tf_description");
        }
        
        public string DefaultDescription
        {
            set => _defaultDescription = value;
        }

        public void SetData(StickerViewModel viewModel)
        {
            if (viewModel.Enabled)
            {
                _descriptionControl.ToState("open");
                _descriptionText.SetText(viewModel.Description);
            }
            else
            {
                _descriptionControl.ToState("find");
                _descriptionText.SetText(_defaultDescription);
            }
        }

        /// <summary>
        /// Each view is added as a child of the placeholder. Cast requires every element to be an
        /// AbstractNode and throws InvalidCastException otherwise.
        /// </summary>
        public void SetStickerTemplateView(IStickerTemplateView stickerTemplateView)
        {
            foreach (var node in stickerTemplateView.Views.Cast<AbstractNode>())
            {
                _stickerTemplatePlaceholder.AddChild(node);
            }
        }

        /// <summary>
        /// Mirror of SetStickerTemplateView. It removes the same nodes from the placeholder without
        /// disposing them, so the sticker template stays owned by whoever passed it in.
        /// </summary>
        public void RemoveStickerTemplateView(IStickerTemplateView stickerTemplateView)
        {
            foreach (var node in stickerTemplateView.Views.Cast<AbstractNode>())
            {
                _stickerTemplatePlaceholder.RemoveChild(node);
            }
        }
    }
}
