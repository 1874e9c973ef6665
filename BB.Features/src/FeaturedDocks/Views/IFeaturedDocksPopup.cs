/*
 * Declares the same popup members as IFeaturedDeckPopup except the PageActivated event: item and
 * tab events, the active tab, dock show and hide, tab setup, a coming-soon state, custom tabs,
 * locked views, and elite and bonus tab lock changes.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Decoration;
using BB.Features.FeaturedDocks.Models;
using BB.Controllers;
using Monosyne;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IFeaturedDocksPopup : IContentViewWithResult<Unit>, ICancallable, IDecorationView
	{
		event Action<Item> ItemClicked;

		event Action<int> TabActivated;

		Tab ActiveTab { get; }

		Task ShowDockAsync();

		Task HideDockAsync();

		void SetTabs(Tab[] tabs, Tab activeTab);

		void ShowComingSoon();

		void HideComingSoon();

		void AddCustomTab(int tabId, ICustomTabButtonView buttonView, ICustomTabBackgroundView backgroundView);

		void AddLockedView(IContentView lockedView);

		void UnlockEliteTab();

		void ShowBonusTabUnlocked(bool withLock);

		void LockBonusTab(bool withLock);
	}
}
