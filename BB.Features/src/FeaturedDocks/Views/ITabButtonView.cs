/*
 * Declares a tab button that shows a Tab, raises Clicked with a Tab, has a write-only Active flag,
 * and can be locked or play an unlock animation.
 */
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ITabButtonView : IContentView
	{
		event Action<Tab> Clicked;

		bool Active { set; }

		void SetTab(Tab tab);

		void SetTabLocked(bool withLock);

		void ShowTabUnlockedAnimation(bool withLock);
	}
}
