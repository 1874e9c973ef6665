/*
 * Power-up icon whose scene is downloaded from a remote resource path through a
 * RemoteResourceNode, which also serves as the view's Content. SetAmount only records the value,
 * and the value is applied once ViewLoaded fires: the amount node goes to its show state and the
 * number is written comma-separated. If no amount was set, the loaded view is left as it is.
 * Disposal detaches the handler before disposing the node.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Extensions;

namespace BB.Features.PowerUps.Views
{
	public class RemotePowerUpIconView : ContentViewBase, IPowerUpIconView
	{

		private readonly RemoteResourceNode <RemoteResourceContentView> _remoteResourceNode;
		/// <summary>
		/// Null means no amount was set; the value is read only when ViewLoaded fires.
		/// </summary>
		private long? _amount;

		public RemotePowerUpIconView (Game game, IRemoteResourceLoader loader, string resourcePath)
		{
			_remoteResourceNode = new RemoteResourceNode <RemoteResourceContentView> (game, loader, true) { BoundingRect =  Monosyne.Rectangle.Empty };
			_remoteResourceNode.Path = resourcePath;
			_remoteResourceNode.ViewLoaded += OnViewLoaded;
		}

		public override ContainerNode Content { get { return _remoteResourceNode; } }

		public void SetAmount (long amount)
		{
			_amount = amount;
		}

		protected override void OnDispose ()
		{
			_remoteResourceNode.ViewLoaded -= OnViewLoaded;
			_remoteResourceNode.Dispose();
			base.OnDispose ();
		}

		/// <summary>
		/// Looks the nodes up by id in the freshly loaded content; an amount of 1500 is written
		/// through ToCommaSeparatedString.
		/// </summary>
		private void OnViewLoaded (RemoteResourceContentView view)
		{
			if (_amount != null)
			{
				view.Content.FindById<IControlComponentHolder>("amount").ToState("show");
				view.Content.FindById<AbstractTextRendererNode>("tf_num").SetText(((long)_amount).ToCommaSeparatedString());
			}
		}
	}
}
