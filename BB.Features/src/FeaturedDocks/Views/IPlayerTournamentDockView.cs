/*
 * Declares a tournament countdown view with expired, expiring-at, reset, and new, participant and
 * won attention states.
 */
using BB.Assets;
using BB.Features.Utils;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IPlayerTournamentDockView : IContentView, ICountdownView
	{
		void AsExpired();

		void AsExpiredIn(DateTime time);

		void AsNewAttention();

		void AsParticipantAttention();

		void AsWonAttention();

		void Reset();
	}
}
