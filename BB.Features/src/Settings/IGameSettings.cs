/*
 * Read-only game settings: a tournament switch, two tournament city ids, and an array of available
 * slot ids.
 */
namespace BB.Features.Settings
{
    public interface IGameSettings
    {
        bool IsTournamentEnabled { get; }

        int DailyTournamentCityId { get; }

        int HighstakesTournamentCityId { get; }

        int[] AvailableSlotIds { get; }
    }
}
