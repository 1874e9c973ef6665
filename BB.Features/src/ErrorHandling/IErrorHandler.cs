/*
 * Adds popup-showing handling to the synchronous Handle it inherits. The two awaitable overloads
 * differ only by an extra message string.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Controllers;
    using BB.Features.ErrorHandling.ErrorReporter;
    using System.Threading.Tasks;
    using System.Threading;

    public interface IErrorHandler : ISilentErrorHandler
    {
        Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken);
        Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken, string message);
    }
}
