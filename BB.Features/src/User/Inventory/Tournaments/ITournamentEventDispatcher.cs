/*
 * Gives an int amount for a city id, and keeps a settable count of rounds left as an int.
 */
namespace BB.Features.User.Inventory.Tournaments
{
    public interface ITournamentEventDispatcher
    {
        void Give(int cityId, int amount);
    }

    public interface ITournamentRepository
    {
        #region Public Properties

        int RoundsLeft { get; set; }

        #endregion
    }
}
