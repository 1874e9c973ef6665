/*
 * Shows a sticker reward inside a remote template. SetData stores the model, sizes the node and
 * sets the template path. When the remote template loads, a sticker view sized to the template's
 * container is created for the stored model and placed in it. Disposal unsubscribes, takes the
 * sticker out of the template, disposes the sticker, then disposes the node.
 */
using Monosyne;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Components;
using BB.Assets.Download;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt;
using BB.Features.Rewards.Views;

namespace BB.Features.Albums
{
	public class StickerRewardView : ContentViewBase
	{
		private readonly RemoteResourceNode<IStickerRewardTemplateView> _remoteResourceNode;
		private readonly IStickerViewFactory _stickerViewFactory;

		private IStickerRewardTemplateView _template;
		private StickerViewModel _viewModel;

		public StickerRewardView(Game game, IRemoteResourceLoader remoteResourceLoader, IStickerViewFactory stickerViewFactory)
		{
			_remoteResourceNode = new RemoteResourceNode<IStickerRewardTemplateView>(game, remoteResourceLoader, true);
			_remoteResourceNode.ViewLoaded += OnViewLoaded;
			_stickerViewFactory = stickerViewFactory;
		}

		public override ContainerNode Content => _remoteResourceNode;

		public void SetData(string templatePath, StickerViewModel viewModel, Size size)
		{
			// The model is stored before Path is set, so it is already there whenever the load
			// raises ViewLoaded.
			_viewModel = viewModel;
			_remoteResourceNode.BoundingRect = new Rectangle(size);
			_remoteResourceNode.Path = templatePath;
		}

		protected override void OnDispose()
		{
			_remoteResourceNode.ViewLoaded -= OnViewLoaded;
			// _template is null if no template has loaded, and then no sticker is removed.
			_template?.RemoveSticker().DisposeIfNotNull();
			_remoteResourceNode.Dispose();
		}

		private void OnViewLoaded(IStickerRewardTemplateView template)
		{
			_template = template;
			// The sticker's size comes from the loaded template, not from the size passed to
			// SetData.
			var sticker = _stickerViewFactory.Create(_viewModel.AlbumId, _viewModel.Id, template.ContainerSize);
			template.SetSticker(sticker, _viewModel);
		}
	}
}
