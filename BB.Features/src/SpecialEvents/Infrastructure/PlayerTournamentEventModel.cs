/*
 * Event model that adds the server's string id used when contests are enabled.
 */
namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class PlayerTournamentEventModel : SpecialEventModelBase
    {
        public readonly string StringId;

        public PlayerTournamentEventModel(int id, string stringId) : base(id)
        {
            StringId = stringId;
        }
    }
}
