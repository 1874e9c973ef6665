/*
 * Button kinds whose views the path resolver resolves per theme.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public enum TournamentButtonType
    {
		Ok,
		Collect,
		ForSure,
		LetsBoogie,
		LetsDoIt,
		SeeMyRank,
		InfoIcon,
		CloseIcon,
		RightOn
	}
}
