/*
 * Shows an error popup for an exception asynchronously, within a view context, taking a
 * cancellation token.
 */
using BB.Controllers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceDownloadErrorHandler
    {
        Task ShowErrorPopupAsync(Exception exception, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
