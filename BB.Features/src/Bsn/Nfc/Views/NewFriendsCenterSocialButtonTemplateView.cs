/*
 * Drives a single social button cell, which shows either a connect state or a sync state with a
 * friend count, and reports clicks to an observer. The constructor finds the child nodes and
 * subscribes to both buttons. OnDispose removes those subscriptions before the base cleanup.
 * SetData picks the visual state from the model's Mode and stores the model, so the click handlers
 * can return it to the observer along with this view.
 */
using System.Collections.Generic;
using ContentSystem;
using ContentSystem.Scenes;

using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;

using Size = Monosyne.Size;
using Rect = Monosyne.Rect;

#pragma warning disable 649, 169

namespace BB.Features.Bsn.Nfc.Views
{
	public class NewFriendsCenterSocialButtonTemplateView : UiControl, INewFriendsCenterSocialButtonTemplateView
	{
		private readonly ControlNode _buttonControl;
		private readonly ButtonNode _connectButton;
		private readonly ButtonNode _syncButton;
		private readonly AbstractTextRendererNode _syncAmount;
		private readonly ControlNode _exclamationSignControl;

		private SocialButtonModel _model;
		private INewFriendsCenterSocialButtonTemplateViewObserver _observer;

		public IReadOnlyList<GameComponent> Views { get; }
		/// <summary>
		/// Read live on each access, so it follows any later change to the root's bounds.
		/// </summary>
		public Size ItemSize => _rootNode.BoundingRect.Size();

		public NewFriendsCenterSocialButtonTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_buttonControl = _rootNode.FindByIdAndVerify<ControlNode>("fb_btn_states");
			_connectButton = _rootNode.FindByIdAndVerify<ButtonNode>("btn_facebook");
			_syncButton = _rootNode.FindByIdAndVerify<ButtonNode>("btn_sync");
			_syncAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("sync_friends_count");
			_exclamationSignControl = _rootNode.FindByIdAndVerify<ControlNode>("exclamatory_indication");
			_connectButton.Clicked += OnConnectClicked;
			_syncButton.Clicked += OnSyncClicked;
			// The root node is the only view this cell exposes.
			Views = new[] {_rootNode};
		}

		public void SetData(SocialButtonModel model, int tag = 0)
		{
			// A Mode other than Connect or Sync leaves the previous visual state in place, though
			// the model is still stored below.
			switch (model.Mode)
			{
				case SocialButtonMode.Connect:
					SetupConnectButton();
					break;
				case SocialButtonMode.Sync:
					SetupSyncButton(model);
					break;
			}
			_model = model;
		}

		public void SetObserver(INewFriendsCenterSocialButtonTemplateViewObserver observer)
		{
			_observer = observer;
		}

		protected override void OnDispose()
		{
			_connectButton.Clicked -= OnConnectClicked;
			_syncButton.Clicked -= OnSyncClicked;
			base.OnDispose();
		}

		private void OnConnectClicked()
		{
			// If SetObserver has not been called, the click is silently dropped.
			_observer?.OnConnectClicked(_model, this);
		}

		private void OnSyncClicked()
		{
			_observer?.OnSyncClicked(_model, this);
		}

		private void SetupConnectButton()
		{
			_buttonControl.ToState("facebook");
		}

		private void SetupSyncButton(SocialButtonModel model)
		{
			_buttonControl.ToState("sync");
			// The count text is refreshed only in Sync mode. Connect mode leaves any earlier text
			// untouched.
			_syncAmount.SetText(model.SyncCount.ToCommaSeparatedString());
		}
	}
}
