/*
 * Declares a scratch cards countdown view with expired, expiring-at and reset states, and a
 * new-item state taking an integer type.
 */
using BB.Assets;
using BB.Features.Utils;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IScratchCardsDockView : IContentView, ICountdownView
	{
		void AsExpired();

		void AsExpiredIn(DateTime time);

		void AsNewItemAvailable(int availableItemType);

		void Reset();
	}
}
