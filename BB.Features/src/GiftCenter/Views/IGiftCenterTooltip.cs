/*
 * Tooltip view, both ITooltip and IContentView, filled from one FriendViewModel through SetFriend.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.GiftCenter.Models;
using BB.UI.Controls;
using Monosyne;

namespace BB.Features.GiftCenter.Views
{
	public interface IGiftCenterTooltip : ITooltip, IContentView
	{
		void SetFriend(FriendViewModel friendViewModel);
	}
}
