/*
 * One reward card cell that the table reuses from its pool. SetData fills it from a view model: it
 * removes the image views built for the previous model, builds new ones, and hides layout slots
 * whose image or text is missing. Views exposes the root node to the scroll machinery, and
 * ItemSize reports the content's bounding size.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views
{
    [SceneResource("builtin/features/popups/shared/round_summary", "card_item.object")]
    internal class RoundResultExtendedTemplateView : UiControl, IRoundResultExtendedTemplateView, IScrollItem
    {
        /// <summary>
        /// These hold the views now inside the placeholders so the next SetData can remove them.
        /// </summary>
        private IContentView _topContentView;
        private IContentView _bottomContentView;

        private ControlNode _reward_card;
        private LinearLayoutGroupNode _layout_card_content;
        private BoundsLayoutElementNode _text_le_bottom;
        private TextBlockLayoutElementNode _text_le_middle;
        private BoundsLayoutElementNode _img_content_node_middle;
        private BoundsLayoutElementNode _img_content_node_top;
        private MultilineBitmapTextNode _text_le_bottom_txt;
        private MultilineBitmapTextNode _text_le_middle_txt;
        private ControlNode _img_content_node_middle_img_ph;
        private ControlNode _img_content_node_top_img_ph;

        public RoundResultExtendedTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Views = new [] { _rootNode };
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(RoundResultExtendedViewModel model, int tag = 0)
        {
            // The top factory fills the top image slot. The bottom factory fills the middle image
            // slot.
            _topContentView = UpdateView(_topContentView, _img_content_node_top, _img_content_node_top_img_ph, model.TopContentViewFactory);
            _bottomContentView = UpdateView(_bottomContentView, _img_content_node_middle, _img_content_node_middle_img_ph, model.BottomContentViewFactory);

            _text_le_middle_txt.SetText(model.Title);
            // A null or empty title hides its layout element, so the layout can close the gap. The
            // description below works the same way.
            _text_le_middle.SetLayoutElementVisibility(!string.IsNullOrEmpty(model.Title));
            
            _text_le_bottom_txt.SetText(model.Description);
            _text_le_bottom.SetLayoutElementVisibility(!string.IsNullOrEmpty(model.Description));
        }

        private static IContentView UpdateView(
            IContentView contentView,
            BoundsLayoutElementNode layout,
            ContainerNode placeholder,
            Func<Size, IContentView> factory)
        {
            // The previous model's view is removed before the new one is built, so a reused card
            // never shows two images.
            placeholder.RemoveChild(contentView);
            
            // With no factory, the slot is hidden and null is returned, so the next call has
            // nothing of its own to remove.
            var visible = factory != null;
            layout.SetLayoutElementVisibility(visible);

            if (!visible)
            {
                return null;
            }
            
            // The factory receives the placeholder size, and its view is then scaled to fit the
            // placeholder.
            contentView = factory(placeholder.BoundingRect.Size());
            placeholder.AddWithScaling(contentView);
            return contentView;
        }

        /// <summary>
        /// Both text nodes use the id "txt" and both placeholders use "img_ph", so each is searched
        /// inside its own parent.
        /// </summary>
        protected override void InitializeComponents()
        {
            _reward_card = _rootNode.FindById<ControlNode>("reward_card");
            _layout_card_content = _reward_card.FindById<LinearLayoutGroupNode>("layout_card_content");
            _text_le_bottom = _layout_card_content.FindById<BoundsLayoutElementNode>("text_le_bottom");
            _text_le_middle = _layout_card_content.FindById<TextBlockLayoutElementNode>("text_le_middle");
            _img_content_node_middle = _layout_card_content.FindById<BoundsLayoutElementNode>("img_content_node_middle");
            _img_content_node_top = _layout_card_content.FindById<BoundsLayoutElementNode>("img_content_node_top");
            _text_le_bottom_txt = _text_le_bottom.FindById<MultilineBitmapTextNode>("txt");
            _text_le_middle_txt = _text_le_middle.FindById<MultilineBitmapTextNode>("txt");
            _img_content_node_middle_img_ph = _img_content_node_middle.FindById<ControlNode>("img_ph");
            _img_content_node_top_img_ph = _img_content_node_top.FindById<ControlNode>("img_ph");
            base.InitializeComponents();
        }
    }
}
