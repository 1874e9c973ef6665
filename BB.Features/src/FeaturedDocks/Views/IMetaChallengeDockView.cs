/*
 * Declares a meta challenge countdown view with expired, expiring-at, reset and new-counter
 * states.
 */
using BB.Assets;
using BB.Features.Utils;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IMetaChallengeDockView : IContentView, ICountdownView
	{
		void AsExpired();

		void AsExpiredIn(DateTime time);

		void Reset();

		void AsNewCounter(int amount);
	}
}
