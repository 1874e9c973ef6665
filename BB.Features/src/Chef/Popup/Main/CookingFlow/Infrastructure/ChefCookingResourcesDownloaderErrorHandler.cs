/*
 * Turns a failed cooking download into a reportable error. It lists which of the requested bundles
 * the remote resource manager still reports as not downloaded, and builds a message naming the
 * dish and those bundles. The error is then shown through the error handler's popup path,
 * honouring the view context and token.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.ErrorHandling;
    using BB.Features.ErrorHandling.ErrorReporter;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Resources.Remote;
    using Controllers;

    internal class ChefCookingResourcesDownloaderErrorHandler : IChefCookingResourcesDownloaderErrorHandler
    {
        private readonly IRemoteResourceManager _resourceManager;
        private readonly IErrorHandler _errorHandler;

        public ChefCookingResourcesDownloaderErrorHandler(IRemoteResourceManager resourceManager, IErrorHandler errorHandler)
        {
            _resourceManager = resourceManager;
            _errorHandler = errorHandler;
        }

        public Task HandleAsync(DishModel dish, string[] bundleIds, IViewContext viewContext, CancellationToken token)
        {
            // Only bundles still missing are listed. If every bundle has been downloaded by the
            // time this runs, the failed-resources part of the message is empty.
            var failedResourcesString = string.Join(", ", bundleIds.Where(b => !_resourceManager.IsDownloaded(b)));
            var message = string.Format("Resources downloading failed while cooking dish: {0}. Failed resources: {1}", dish.Id, failedResourcesString);
            // The third argument is null, so the report carries no further details beyond the code
            // and message.
            var errorToReport = new ReportableError(Errors.ChefCookingResourcesDownloadingError, message, null);

            return _errorHandler.HandleWithErrorPopupAsync(errorToReport, viewContext, token);
        }
    }
}
