/*
 * Gives a dauber by int id. The producer's Added event carries an int.
 */
namespace BB.Features.User.Inventory.Daubers
{
    public interface IDaubersEventDispatcher
    {
        void Give(int id);
    }

    public interface IDaubersEventProducer
    {
        #region Public Events

        event System.Action<int> Added;

        #endregion
    }
}
