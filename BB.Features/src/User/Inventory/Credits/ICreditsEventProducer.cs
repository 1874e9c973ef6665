namespace BB.Features.User.Inventory.Credits
{
    public interface ICreditsEventProducer
    {
        /// <summary>
        /// Raised with the new credits balance, then the previous one.
        /// </summary>
        event System.Action<long, long> Changed;
    }
}
