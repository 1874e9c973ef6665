/*
 * Base view for one friend row in the gift center: it binds a FriendViewModel to a checkbox, a
 * name label, status visuals and an avatar, while subclasses supply the scene nodes and the visual
 * state changes through abstract members. SetData moves the Selected and Enabled subscriptions to
 * the new model and pushes every display flag into the view. Checkbox changes flow back into the
 * model's IsSelected, and model events flow forward into the checkbox and the enabled look,
 * keeping both in step.
 */
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using System;
using System.Collections.Generic;

namespace BB.Features.GiftCenter.Views
{
    public abstract class FriendTemplateBase
		: UiControl, IDataView<FriendViewModel>, IScrollItem
	{
		private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
		private readonly ICommonSounds _sounds;
		private readonly IUserAvatarView _userAvatarView;
		private readonly IRestrictedFriendTemplateComponent _restrictedFriendTemplateComponent;
		private FriendViewModel _model;

		[NotNull] public abstract IReadOnlyList<GameComponent> Views { get; }
		public abstract Size ItemSize { get; }

		protected abstract SpriteNode AvatarDefault { get; }
		protected abstract ContainerNode AvatarPlaceholder { get; }
		protected abstract CheckBoxNode FriendItemCheckBox { get; }
		protected abstract MultilineTtfTextNode Name { get; }

		/// <summary>
		/// The base constructor reads FriendItemCheckBox and AvatarPlaceholder before any subclass
		/// constructor body runs, so subclasses must return ready nodes from those properties
		/// without relying on their own constructor. The avatar view is sized to the placeholder's
		/// bounding rectangle and added as its child.
		/// </summary>
		protected FriendTemplateBase([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager,
			[NotNull] IUserAvatarViewFactory avatarViewFactory, [NotNull] IUserAvatarViewModelFactory avatarViewModelFactory, [NotNull] ICommonSounds sounds,
			[NotNull] Func<ContainerNode, IRestrictedFriendTemplateComponent> restrictedFriendViewComponentFactory)
			: base(rootNode, contentManager)
		{
			_avatarViewModelFactory = avatarViewModelFactory;
			_sounds = sounds;
			_restrictedFriendTemplateComponent = restrictedFriendViewComponentFactory(rootNode);

			FriendItemCheckBox.StateChanged += FriendItemOnStateChanged;
			FriendItemCheckBox.Clicked += FriendItemOnClicked;
			_userAvatarView = avatarViewFactory.Create(AvatarPlaceholder.BoundingRect.Size());
			_userAvatarView.Loaded += OnUserAvatarLoaded;
			AvatarPlaceholder.AddChild(_userAvatarView);
		}

		public void SetData([NotNull] FriendViewModel model, int tag = 0)
		{
			// Handlers must come off the previous model before the field is replaced; otherwise
			// the old model's events would keep driving this reused row.
			Unsubscribe();
			_model = model;
			Subscribe();
			FriendItemCheckBox.Checked = _model.IsSelected;
			Enabled(_model.IsEnabled);
			Online(_model.IsOnline);
			// Wait must run after Enabled: for an excluded friend Wait(true) calls Enabled(false),
			// so the row ends disabled even when IsEnabled is true; swapping the order would let
			// Enabled undo that.
			Wait(_model.IsExcluded);
			Restrict(_model.IsRestricted);
			Name.SetTrimmedText(_model.FullNameMultiline);
			var indication = new SocialIndicationViewModel(UserAvatarIndicationType.SocialIcon, 0, _model.IsOnline, _model.UseSocialIcon);
			// The default sprite shows again for each new model and stays until the avatar view
			// raises Loaded, which hides it in OnUserAvatarLoaded.
			AvatarDefault.Hidden = false;
			_userAvatarView.ViewModel = _avatarViewModelFactory.Create(_model.Avatar, -1, indication);
		}

		protected override void OnDispose()
		{
			_userAvatarView.Loaded -= OnUserAvatarLoaded;
			FriendItemCheckBox.StateChanged -= FriendItemOnStateChanged;
			FriendItemCheckBox.Clicked -= FriendItemOnClicked;
			Unsubscribe();
		}

		private void OnUserAvatarLoaded()
		{
			AvatarDefault.Hidden = true;
		}

		protected abstract void UpFriendItem();

		protected abstract void DisableFriendItem();

		protected abstract void SetOnlineStatus();

		protected abstract void SetOfflineStatus();

		protected abstract void ShowWaitStatus();

		protected abstract void HideWaitStatus();

		/// <summary>
		/// Also the handler for the model's Enabled event; a row is drawn enabled only when the
		/// flag is true and the model is selectable, so a non-selectable friend always gets the
		/// disabled look.
		/// </summary>
		private void Enabled(bool enabled)
		{
			if (enabled && _model.IsSelectable)
			{
				UpFriendItem();
			}
			else
			{
				DisableFriendItem();
			}
		}

		private void Selected([NotNull] FriendViewModel viewModel)
		{
			if (FriendItemCheckBox.Checked != viewModel.IsSelected)
			{
				FriendItemCheckBox.Checked = viewModel.IsSelected;
			}
		}

		private void Subscribe()
		{
			_model.Selected += Selected;
			_model.Enabled += Enabled;
		}

		private void Unsubscribe()
		{
			if (_model != null)
			{
				_model.Selected -= Selected;
				_model.Enabled -= Enabled;
			}
		}

		private void Online(bool online)
		{
			if (online)
			{
				SetOnlineStatus();
			}
			else
			{
				SetOfflineStatus();
			}
		}

		private void Wait(bool wait)
		{
			if (wait)
			{
				ShowWaitStatus();
				Enabled(false);
			}
			else
			{
				HideWaitStatus();
			}
		}

		private void Restrict(bool restricted)
		{
			if (restricted)
			{
				_restrictedFriendTemplateComponent.ShowRestrictedStatus();
			}
			else
			{
				_restrictedFriendTemplateComponent.HideRestrictedStatus();
			}
		}

		/// <summary>
		/// Pushes checkbox changes into the model, and only when the two differ. For a
		/// non-selectable friend the click is undone by forcing the checkbox back to false instead
		/// of selecting.
		/// </summary>
		private void FriendItemOnStateChanged(int state)
		{
			if (_model.IsSelected != FriendItemCheckBox.Checked)
			{
				if (!_model.IsSelectable)
				{
					FriendItemCheckBox.Checked = false;
				}
				else
				{
					_model.IsSelected = FriendItemCheckBox.Checked;
				}
			}
		}

		private void FriendItemOnClicked()
		{
			_sounds.PlayCheckBoxSound();
		}
	}
}
