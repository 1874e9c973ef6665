namespace BB.Features.Chef.Infrastructure.Communication {
    /// <summary>
    /// Where an ingredient is sent to friends from; the send request carries it as its platform.
    /// </summary>
    internal enum SendIngredientPlatform {
        Chef
    }
}
