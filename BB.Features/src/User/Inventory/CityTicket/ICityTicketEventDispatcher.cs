/*
 * Gives a city ticket by city id. The producer raises Adding and Added, each with an int.
 */
namespace BB.Features.User.Inventory.CityTicket
{
    public interface ICityTicketEventDispatcher
    {
        void Give(int cityId);
    }

    public interface ICityTicketEventProducer
    {
        #region Public Events

        event System.Action<int> Added;

        event System.Action<int> Adding;

        #endregion
    }
}
