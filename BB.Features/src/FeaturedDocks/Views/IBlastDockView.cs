/*
 * Declares an internal blast dock countdown view with expired, expiring-at, new-counter and reset
 * states.
 */
using BB.Assets;
using BB.Features.Utils;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	internal interface IBlastDockView : IContentView, ICountdownView
	{
		void AsExpired();

		void AsExpiredIn(DateTime time);

		void AsNewCounter(int amount);

		void Reset();
	}
}
