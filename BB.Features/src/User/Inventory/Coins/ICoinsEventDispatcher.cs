/*
 * Coin changes: regular coins can be given or taken in long amounts, while daily coins can only be
 * given and have a producer whose Changed event carries a long.
 */
namespace BB.Features.User.Inventory.Coins
{
    public interface ICoinsEventDispatcher
    {
        void Give(long amount);

        void Take(long amount);
    }
    
    public interface IDailyCoinsEventDispatcher
    {
        void Give(long amount);
    }

    public interface IDailyCoinsEventProducer
    {
        #region Public Events

        event System.Action<long> Changed;

        #endregion
    }
}
