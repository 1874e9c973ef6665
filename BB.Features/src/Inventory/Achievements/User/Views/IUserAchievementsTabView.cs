/*
 * Declares the user's achievements tab: the shared tab plus one collected-of-total readiness
 * setter.
 */
using BB.Assets;
using BB.Features.Inventory.Achievements.Views;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.Achievements.User.Views
{
	public interface IUserAchievementsTabView : IAchievementsTabView, IContentView, IDisposableOwner, IDisposable
	{
		public void SetReadiness(int collected, int total);
	}
}
