/*
 * A selectable joker item built around a sticker container template. WithInnerView must be called
 * first, since it stores the template and adds it to the content, and every other member uses that
 * template. SetData passes the sticker model and tag to the template and remembers the item.
 * ShowAsync and HideAsync do nothing until SetData has run. ShowAsync plays "appear" on the
 * sticker button and then sets it to "up". HideAsync moves the button and the snowflakes control
 * to a state numbered from the item's index.
 */
using System.Linq;
using System.Threading.Tasks;
using Monosyne;
using BB.Assets;
using BB.Features.Joker;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Scene.Utils;
using BB.Features.Joker.Views.Items.Data;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Joker.Views.Items.Data;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Joker.Views.Items;
using BB.MonosyneExt.Utils;

namespace BB.Features.Albums.Joker.Views
{
    internal class JokerAlbumSelectionItemView : ContentViewBase, IJokerAlbumSelectionItemView
    {
        private IStickerContainerTemplateView _stickerTemplateView;
        private JokerItemViewModel _viewModel;

        public JokerAlbumSelectionItemView(Game game)
        {
            Content = new ContainerNode(game);
        }

        public override ContainerNode Content { get; }

        /// <summary>
        /// This exposes the inner template, and it is null until WithInnerView runs.
        /// </summary>
        public IContentView LayersHolder => _stickerTemplateView;

        public IJokerAlbumSelectionItemView WithInnerView(IStickerContainerTemplateView stickerTemplateView)
        {
	        _stickerTemplateView = stickerTemplateView;
	        Content.AddChild(stickerTemplateView);
	        return this;
        }

        public void SetData(JokerItemViewModel viewModel, int tag = 0)
        {
	        var albumItemViewModel = (JokerAlbumItemViewModel)viewModel;
			_stickerTemplateView.SetData(albumItemViewModel.StickerViewModel, tag);
			_viewModel = viewModel;
        }

        public async Task ShowAsync()
		{
			if (_viewModel != null)
			{
				var buttonNodes = _stickerTemplateView.Views.OfType<AbstractNode>();
				// This looks through the template's nodes and takes the first btn_sticker found.
				var stickerControl = buttonNodes.Select(n => n.FindById<IControlComponentHolder>("btn_sticker")).FirstOrDefault(n => n != null);
				// The "up" state is set only after the appear transition finishes.
				await stickerControl.ToStateSafeAsync("appear");
				stickerControl.ToStateSafe("up"); 
			}
        }

        public Task HideAsync()
        {
        	if (_viewModel != null)
        	{
				// The state number is one-based, so item index 0 gives "dis_1".
				var state = $"dis_{_viewModel.ItemInfo.Index + 1}";

				IControlComponentHolder stickerControl = null;
				IControlComponentHolder snowFlakesControl = null;
				// Both controls are searched across all nodes, and each keeps the first match
				// found.
				foreach (var abstractNode in _stickerTemplateView.Views.OfType<AbstractNode>())
				{
					if (stickerControl == null)
					{
						stickerControl = abstractNode.FindById<IControlComponentHolder>("btn_sticker");
					}
					if (snowFlakesControl == null)
					{
						snowFlakesControl = abstractNode.FindById<IControlComponentHolder>("snowflakes");
					}
				}

				// Both controls change state together, and the task completes when both have
				// finished.
				return Task.WhenAll(stickerControl.ToStateSafeAsync(state), snowFlakesControl.ToStateSafeAsync(state));
			}

	        return Task.CompletedTask;
		}
    }
}
