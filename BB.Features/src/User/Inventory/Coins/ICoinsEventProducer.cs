namespace BB.Features.User.Inventory.Coins
{
    public interface ICoinsEventProducer
    {
        /// <summary>
        /// Raised with the new coins balance, then the previous one.
        /// </summary>
        event System.Action<long, long> Changed;
    }
}
