namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    /// <summary>
    /// Binding error handler of one feature's view, made per feature error context.
    /// </summary>
    public interface IFeatureBindingErrorHandler : IBindingErrorHandler
    {
    }
}
