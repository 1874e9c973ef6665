namespace BB.Features.Infra
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using Core;

    /// <summary>
    /// Disposable; lookups return an operation result rather than throwing.
    /// </summary>
    public interface IViewProvider<in TKey, TView>: IDisposable
        where TView : IContentView
    {
        Task<OperationResult<TView>> GetAsync(TKey id);
    }

    /// <summary>
    /// A view provider whose views are found by their integer id.
    /// </summary>
    public interface IViewProvider<TView> : IViewProvider<int, TView>
        where TView : IContentView
    {
    }
}
