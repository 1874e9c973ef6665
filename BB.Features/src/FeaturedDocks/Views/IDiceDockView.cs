/*
 * Declares a dice dock countdown view with expired, expiring-at, current-mission, new-counter and
 * reset states.
 */
using BB.Assets;
using BB.Features.Utils;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IDiceDockView : IContentView, ICountdownView
	{
		void AsExpired();

		void AsExpiredIn(DateTime time);

		void AsCurrentMission(int currentMission);

		void AsNewCounter(int amount);

		void Reset();
	}
}
