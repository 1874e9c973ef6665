/*
 * Asynchronously produces the completion popup view for one completed item model, cancellable
 * through a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.CompletedItems.Views;

namespace BB.Features.Albums.Common.CompletedItems.Providers
{
    public interface ICompletedItemViewProvider
    {
        Task<IAlbumItemCompletePopup> GetViewAsync(CompletedItemModelBase model, CancellationToken token);
    }
}
