/*
 * Wraps a sticker info view in a fixed-size scroll item and centers the sticker inside it. SetData
 * and WithSizes may be called before the info view is attached. The model, tag and sizes are
 * stored and applied when AddStickerInfoView attaches the view, and forwarded directly after that.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Renderers;

namespace BB.Features.Albums.Common.Stickers.Views
{
    internal class StickerContainerTemplateView : ContentViewBase, IStickerContainerTemplateView, IScrollItem
    {
        private readonly StickerViewElementsVisualizationConfig _config;
        private readonly ContainerNode _content;

        private StickerViewModel _model;
        private int _tag;
        private Size _stickerSize;
        private Size _containerSize;
        private IStickerInfoTemplateView _stickerTemplateView;

        /// <summary>
        /// With the default size, both the sticker and container sizes are empty. The content
        /// rectangle is then empty, so AddStickerInfoView adds the child without scaling.
        /// </summary>
        public StickerContainerTemplateView(Game game, StickerViewElementsVisualizationConfig config, Size size = new Size())
        {
            _config = config;
            _containerSize = size;
            _stickerSize = size;
            _content = new ContainerNode(game, DrawMode.Flags.All)
            {
                BoundingRect = new Rectangle(size)
            };
            Views = new ContainerNode[] { _content };
        }

        public override ContainerNode Content => _content;

        public IReadOnlyList<Monosyne.Components.GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(StickerViewModel model, int tag = 0)
        {
            _model = model;
            _tag = tag;
            _stickerTemplateView?.SetData(_model, _tag);
        }

        public IStickerContainerTemplateView WithSizes(
            Size stickerSize, Size containerSize)
        {
            _stickerSize = stickerSize;
            _containerSize = containerSize;

            // Before a view is attached, only the sizes are stored; AddStickerInfoView applies
            // them later.
            if (_stickerTemplateView != null)
            {
                SetStickerSizes();
            }

            return this;
        }

        internal void AddStickerInfoView(IStickerInfoTemplateView stickerInfoTemplateView)
        {
            // An empty content rectangle gives nothing to scale against, so the view is added as
            // is. Otherwise it is added with scaling to the content bounds in Loosely mode.
            if (Content.BoundingRect.IsEmpty())
            {
                Content.AddChild(stickerInfoTemplateView);
            }
            else
            {
                Content.AddWithScaling(stickerInfoTemplateView, StretchMode.Loosely);
            }
            _stickerTemplateView = stickerInfoTemplateView;
            _stickerTemplateView.WithConfig(_config);
            // A model set before attachment is applied now, so the SetData call that came earlier
            // is not lost.
            if (_model != null)
            {
                stickerInfoTemplateView.SetData(_model, _tag);
            }

            SetStickerSizes();
        }

        private void SetStickerSizes()
        {
            // Centers the sticker in the container. A 200x200 container with a 150x100 sticker
            // gives an offset of (25, 50); a sticker larger than the container gives negative
            // offsets.
            var offset = new Vector2D((_containerSize.Width - _stickerSize.Width) / 2f, (_containerSize.Height - _stickerSize.Height) / 2f);
            _stickerTemplateView.Content.TransformModel.Position = offset;
            _stickerTemplateView.WithSize(_stickerSize);
        }
    }
}
