using Core.Events;

namespace BB.Features.PlayerTournament.Communication.Services
{
	/// <summary>
	/// Service for communication with the game via IXTALOR messages.
	/// </summary>
	public interface IPlayerTournamentIxtalorCommunicationService
	{
		/// <summary>
		/// Raises the reward payload string received over IXTALOR.
		/// </summary>
		EventSource<string> RewardReceived { get; }
	}
}
