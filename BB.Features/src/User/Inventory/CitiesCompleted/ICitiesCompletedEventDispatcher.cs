/*
 * Gives a completed city by id. The producer's OnTierCompleted event carries an int together with
 * an ITier.
 */
using BB.Features.City.Tiers;

namespace BB.Features.User.Inventory.CitiesCompleted
{
    public interface ICitiesCompletedEventDispatcher
    {
        void Give(int cityId);
    }

    public interface ICitiesCompletedEventProducer
    {
        #region Public Events

        event System.Action<int, ITier> OnTierCompleted;

        #endregion
    }
}
