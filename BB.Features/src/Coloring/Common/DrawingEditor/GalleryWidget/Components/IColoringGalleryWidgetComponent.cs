/*
 * Gallery widget in the drawing editor. It takes a users table and the player's avatar view, sized
 * by MyAvatarSize. It raises Shown, Hidden and my-gallery clicks, and it returns an IDisposable
 * handle when its tooltip is deactivated.
 */
using System;
using Monosyne;
using BB.Assets;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common;

namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components;

internal interface IColoringGalleryWidgetComponent : IDisposable
{
	event Action Shown;

	event Action Hidden;

	event Action MyGalleryButtonClicked;

	Size MyAvatarSize { get; }

	void SetUsers(ColoringGalleryUsersTableModel usersTable);

	void SetMyAvatarView(IContentView avatarView);

	void Show();

	IDisposable DeactivateTooltip();
}
