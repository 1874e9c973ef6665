using BB.Features.FeaturedSystem.Features.Content.Binding;

namespace BB.Features.FeaturedSystem
{
    /// <summary>
    /// Binding error handler of a rendering model's view, made per error context.
    /// </summary>
    public interface IRenderingModelBindingErrorHandler : IBindingErrorHandler
    {
    }
}
