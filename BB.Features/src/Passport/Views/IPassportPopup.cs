/*
 * Cancellable passport popup with a Unit result that owns disposables. It raises one event per tab
 * or action button. WithElite and WithJoinElite return the popup, so they can be chained.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Passport.Tabs;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Passport.Views
{
	public interface IPassportPopup : IContentViewWithResult<Unit>, IContentView,
		IDisposableOwner, ICancallable
	{
		event Action UserInfoClicked;

		event Action AchievementsClicked;

		event Action InventoryClicked;

		event Action JoinEliteClicked;

		/// <summary>
		/// Write-only. Setting it switches the tab that is shown.
		/// </summary>
		PassportTab PassportTab { set; }

		IPassportPopup WithElite();

		IPassportPopup WithJoinElite();
	}
}
