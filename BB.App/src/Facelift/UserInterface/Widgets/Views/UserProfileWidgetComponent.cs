/*
 * Wraps the avatar widget: clicks on its avatar button re-raise Clicked, and level and progress go
 * to a text node and a progress bar. An avatar view is created once in the constructor and added
 * to the avatar placeholder. SetAvatar only swaps that view's view model, and Dispose removes the
 * view from the placeholder in destroy mode.
 */
using System;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal sealed class UserProfileWidgetComponent : IUserProfileWidgetComponent, IDisposable
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		private readonly ProgressBarNode _progress;

		private readonly AbstractTextRendererNode _levelText;

		private readonly ContainerNode _avatarPlaceholder;

		private readonly IUserAvatarView _avatarView;

		private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;

		public UserProfileWidgetComponent(AbstractNode root, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
		{
			_avatarViewModelFactory = avatarViewModelFactory;
			_widget = root.FindByIdAndVerify<ContainerNode>("avatar_widget");
			_widget.FindByIdAndVerify<ButtonNode>("avatar_btn").Clicked += delegate
			{
				Clicked();
			};
			_progress = _widget.FindByIdAndVerify<ProgressBarNode>("avatar_progress_bar");
			_levelText = _widget.FindByIdAndVerify<AbstractTextRendererNode>("avatar_level_text");
			_avatarPlaceholder = _widget.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
			// The avatar view is sized from the placeholder's bounding rect at this moment; later
			// changes to the placeholder's size are not passed on to it.
			_avatarView = avatarViewFactory.Create(_avatarPlaceholder.BoundingRect.Size());
			_avatarPlaceholder.AddChild(_avatarView);
		}

		public void Dispose()
		{
			_avatarPlaceholder.RemoveChild(_avatarView, ComponentRemoveMode.Destroy);
		}

		public void SetLevel(long level)
		{
			_levelText.SetText(level.ToString());
		}

		public void SetProgress(long current, long min, long max)
		{
			// Reorders the arguments so min comes first and max last: SetProgress(40, 0, 100)
			// becomes SetValues(0, 40, 100).
			_progress.Numeric.SetValues(min, current, max);
		}

		public void SetAvatar(UserAvatarModel model)
		{
			// Each call creates a fresh view model from the factory and replaces the one the view
			// held before.
			_avatarView.ViewModel = _avatarViewModelFactory.Create(model, -1);
		}
	}
}
