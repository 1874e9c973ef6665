/*
 * Holds what the friends panel popup ended with: an action and, for a join, the friend's user and
 * city ids.
 */
using BB.Features.User.Models;

namespace BB.App.Panels.Side.Friends
{
	public class FriendsPanelPopupResult
	{
		public static readonly FriendsPanelPopupResult Default = new FriendsPanelPopupResult { Action = FriendPanelAction.None };

		public FriendPanelAction Action;

		public string UserId;

		public int CityId;

		public int AlbumId;

		public UserModel UserModel;
	}
}
