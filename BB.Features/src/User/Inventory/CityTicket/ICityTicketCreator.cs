/*
 * Creates a CityTicketCreatorResult for a given LongRange of levels.
 */
namespace BB.Features.User.Inventory.CityTicket
{
    public interface ICityTicketCreator
    {
        #region Public Methods

        CityTicketCreatorResult Create(LongRange levelRange);

        #endregion
    }
}
