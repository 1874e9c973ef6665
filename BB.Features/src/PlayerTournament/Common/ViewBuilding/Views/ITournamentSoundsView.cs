/*
 * Content view that plays and stops sounds by string id.
 */
using BB.Assets;

namespace BB.Features.PlayerTournament.Common.ViewBuilding.Views
{
	public interface ITournamentSoundsView : IContentView
    {
		void PlaySound(string soundId);

		void StopSound(string soundId);
	}
}
