/*
 * Wraps an array of city contest runs.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class CityTournamentsDto
    {
        public CityContestRunDto[] contestRuns;
    }
}
