/*
 * Extends the shared achievements tab for a friend comparison. WithUser and WithFriend return the
 * view, so the calls chain, and each side has its own collected-of-total readiness setter.
 */
using BB.Assets;
using BB.Features.Inventory.Achievements.Views;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
	public interface IFriendAchievementsTabView : IAchievementsTabView, IContentView, IDisposableOwner, IDisposable
	{
		public IFriendAchievementsTabView WithUser(UserAvatarViewModel model);
		public IFriendAchievementsTabView WithFriend(string name, UserAvatarViewModel model);

		public void SetUserReadiness(int collected, int total);
		public void SetFriendReadiness(int collected, int total);
	}
}
