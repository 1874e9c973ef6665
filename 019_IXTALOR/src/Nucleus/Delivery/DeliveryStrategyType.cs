namespace IXTALOR.Nucleus.Delivery {
    /// <summary>
    /// Selects the acknowledgement strategy created by the factory.
    /// </summary>
    public enum DeliveryStrategyType {
        Auto,
        Individual,
        Multiple
    }
}
