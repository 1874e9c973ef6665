/*
 * Gives a frame by int id. The producer's Added event carries an int.
 */
namespace BB.Features.User.Inventory.Frames
{
    public interface IFramesEventDispatcher
    {
        void Give(int id);
    }

    public interface IFramesEventProducer
    {
        #region Public Events

        event System.Action<int> Added;

        #endregion
    }
}
