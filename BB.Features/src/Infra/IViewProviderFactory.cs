/*
 * Creates a view provider keyed by integer for any content view type.
 */
namespace BB.Features.Infra
{
    using BB.Assets;

    public interface IViewProviderFactory
    {
        IViewProvider<T> Create<T>()
            where T : IContentView;
    }
}
