namespace IXTALOR.Nucleus.Delivery {
    /// <summary>
    /// Selects the acknowledgement strategy created by the factory.
    /// </summary>
    public enum DeliveryStrategyType {
        Auto,
        Individual,
        Multiple,
        /// <summary>
        /// Messages are sent without a delivery task and without asking for a receipt.
        /// </summary>
        FireAndForgetWithoutConfirmation,
        AtLeastOnce,
        AtMostOnce,
        ExactlyOnce
    }
}
