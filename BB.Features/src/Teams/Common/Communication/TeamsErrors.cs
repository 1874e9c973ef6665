/*
 * Names the numeric error codes used by the teams feature as internal integer constants.
 */
namespace BB.Features.Teams.Common.Communication
{
	internal static class TeamsErrors
	{
		public const int TeamIsFullError = 270005;
		public const int UserNoLongerInTeamError = 1022;
		public const int MemberNotFromTeamError = 1034;
	}
}
