namespace InAppPurchases
{
    /// <summary>
    /// A storage to work with payments.
    /// Used by IPaymentService.
    /// </summary>
    public interface IPaymentStorage<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        /// <summary>
        /// Adds the specified <paramref name="payment"/> to storage.
        /// </summary>
        /// <param name="payment">Payment.</param>
        void Add(Payment<TPurchase, TExtra> payment);

        /// <summary>
        /// Updates the specified <paramref name="payment"/> in storage.
        /// </summary>
        /// <param name="payment">Payment.</param>
        void Update(Payment<TPurchase, TExtra> payment);

        /// <summary>
        /// Removes the specified <paramref name="payment"/> from storage.
        /// </summary>
        /// <param name="payment">Payment.</param>
        void Remove(Payment<TPurchase, TExtra> payment);

        /// <summary>
        /// Gets all payments.
        /// </summary>
        /// <returns>Payments.</returns>
        Payment<TPurchase, TExtra>[] GetAll();
    }
}
