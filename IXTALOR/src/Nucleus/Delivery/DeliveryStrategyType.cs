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
        // The delivery guarantees the game's configuration names (BB.App IxtalorModuleHelper.ConvertToDeliveryStrategy):
        // a receipt covering every earlier message, one receipt per message in order, no receipt.
        AtLeastOnce = Multiple,
        ExactlyOnce = Individual,
        AtMostOnce = FireAndForgetWithoutConfirmation
    }
}
