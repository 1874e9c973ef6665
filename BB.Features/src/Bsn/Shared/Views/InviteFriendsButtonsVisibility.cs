#nullable enable
using System;

namespace BB.Features.Bsn.Shared.Views
{
	/// <summary>
	/// Flags, so Other and Facebook can be combined; All is both bits, and None is zero.
	/// </summary>
	[Flags]
	public enum InviteFriendsButtonsVisibility
	{
		None     = 0,
		Other    = 1 << 0,
		Facebook = 1 << 1,
		All      = Other | Facebook,
		// BB.App's friends centre: the copy-link button a social account gets.
		CopyLink = 1 << 2
	}
}
