/*
 * Popup that shows drawings one at a time. It raises next and previous clicks, takes a plain
 * drawing view and the author's avatar, name and isMe flag, and animates each drawing in and out
 * as a task.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.User.Avatar.Views;
using Monosyne;

namespace BB.Features.Coloring.Common.DrawingGallery.Views;

internal interface IColoringDrawingGalleryPopupView : IContentViewWithResult<Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, ICancallable
{
	event Action NextButtonClicked;

	event Action PreviousButtonClicked;

	Size AvatarSize { get; }

	void SetDrawing(IColoringDrawingView view);

	void SetAvatar(IUserAvatarView avatarView, string name, bool isMe);

	void SetBonusIndicator(bool isBonusDrawing);

	/// <summary>
	/// The empty-drawing message depends on whether the gallery being shown is the player's own.
	/// </summary>
	void ShowEmptyDrawingMessage(bool isMyGallery);

	void SetSwitchButtonsAvailability(bool isNextButtonAvailable, bool isPreviousButtonAvailable);

	System.Threading.Tasks.Task ShowDrawingAsync();

	System.Threading.Tasks.Task HideDrawingAsync();
}
