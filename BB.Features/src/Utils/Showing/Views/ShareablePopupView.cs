/*
 * Popup view with a share checkbox. It reports the checkbox state through ShareChecked whenever
 * the box changes and once more when the popup is shown. It also switches a state container
 * between "collect" and "collect_share" to hide or show sharing. WithSharing in
 * ShowingBehaviorFactory subscribes to ShareChecked and calls SetShareVisibility.
 */
using System;
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using BB.MonosyneExt.Utils;
namespace BB.Features.Utils.Showing.Views
{
	internal class ShareablePopupView : PopupViewBase<Unit>, IShareablePopupView, IContentViewWithResult<Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, BB.Controllers.ICancallable
	{
		private readonly IControlComponentHolder _shareStates;

		private readonly WidgetNode _shareNode;

		/// <summary>
		/// Starts with an empty handler, so raising the event needs no null check.
		/// </summary>
		public event Action<bool> ShareChecked = delegate
		{
		};

		protected ShareablePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_shareStates = _rootNode.FindById<IControlComponentHolder>("collect_share_cont");
			_shareNode = rootNode.FindById<WidgetNode>("cb_share");
			_shareNode.StateChanged += delegate
			{
				this.ShareChecked(_shareNode.Checked);
			};
		}

		public void SetShareVisibility(bool isVisible)
		{
			// False selects the "collect" state and true selects "collect_share".
			_shareStates.ToState((!isVisible) ? "collect" : "collect_share");
		}

		protected override void OnShowed()
		{
			// Reports the current checkbox state on show, so a subscriber learns the initial value
			// even if the box is never toggled.
			this.ShareChecked(_shareNode.Checked);
			base.OnShowed();
		}
	}
}
