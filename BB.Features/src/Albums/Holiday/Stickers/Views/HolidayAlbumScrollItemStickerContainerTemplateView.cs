/*
 * Shows one sticker template inside a container node that serves as a scroll item. The constructor
 * builds the template from a path, and the container starts empty. WithSizes gives the container
 * its size, centers the template's nodes and adds them to the container. SetData sends the stored
 * config and the model to the template. On dispose, the nodes are detached from the container
 * before the template is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using BB.Assets;
using BB.Utils;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Components;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Joker.Views;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
	internal class HolidayAlbumScrollItemStickerContainerTemplateView : ContentViewBase,
																		IStickerContainerTemplateView,
																		IDataView<StickerViewModel>,
																		IScrollItem
	{
		public IReadOnlyList<GameComponent> Views { get; }
		/// <summary>
		/// This reads the bounding rect that WithSizes sets, so it only reflects real dimensions
		/// after that call.
		/// </summary>
		public Size ItemSize => Content.BoundingRect.Size();

		private readonly StickerViewElementsVisualizationConfig _config;
		private readonly ContainerNode _content;
		private readonly IStickerTemplateView _stickerTemplate;
		
		public HolidayAlbumScrollItemStickerContainerTemplateView(Game game,
																  IUiFactory uiFactory,
																  string stickerTemplatePath,
                                                                  StickerViewElementsVisualizationConfig config)
		{
			_config = config;
			_content = new ContainerNode(game);
			_stickerTemplate = uiFactory.Create<IScrollItemStickerTemplateView>(stickerTemplatePath);
			Views = new[] { _content };
		}

		public override ContainerNode Content => _content;

		public void SetData(StickerViewModel model, int tag = 0)
		{
			_stickerTemplate.WithConfig(_config);
			// The tag argument is not forwarded; the template always gets 2.
			_stickerTemplate.SetData(model, 2);
		}
		
		public IStickerContainerTemplateView WithSizes(Size stickerSize, Size containerSize)
		{
			_stickerTemplate.WithSize(stickerSize);
			Content.BoundingRect = new Rectangle(containerSize);
			// The offset centers the sticker in the container, for example a 200x160 container
			// with a 120x100 sticker gives an offset of (40, 30).
			var offset = new Vector2D((containerSize.Width - stickerSize.Width) / 2, (containerSize.Height - stickerSize.Height) / 2);
			// Only the template's nodes are added to the container here, so they stay hidden until
			// WithSizes runs.
			foreach (var node in _stickerTemplate.Views.Cast<AbstractNode>())
			{
				node.TransformModel.Position = offset;
				_content.AddChild(node);
			}

			return this;
		}

		protected override void OnDispose()
		{
			// The nodes are taken out of the container first, so it no longer holds them once the
			// template is disposed.
			foreach (var node in _stickerTemplate.Views.Cast<AbstractNode>())
			{
				_content.RemoveChild(node);
			}
			
			_stickerTemplate.Dispose();
			base.OnDispose();
		}
	}
}
