/*
 * Copies a chef startup context into flat readonly fields for error reporting, together with the
 * cancellation flag, exception text and server error code that the caller passes in. The
 * constructor reads the context once. It turns objects into strings with ToString and into
 * booleans with null checks, so later changes to the context do not change the recorded values.
 */
using BB.Features.Chef.Popup.Infrastructure.Context;

namespace BB.Features.Chef.Common.ErrorContext
{
    internal class ChefStartupErrorContext : ChefErrorContextBase
    {
        public readonly int chefId;
        public readonly string chefLink;
        public readonly bool isDataReady;
        public readonly string apiRequestResult;
        public readonly bool isPopupCreated;
        public readonly string pageApplied;
        public readonly bool isPageParametersCreated;
        public readonly bool isPageViewDownloaded;
        public readonly bool areAdditionalResourcesDownloaded;
        public readonly bool isPageControllerCreated;
        public readonly bool isCancelled;
        public readonly string exceptionsChain;
        public readonly string baseException;
        public readonly long serverErrorCode;

        public ChefStartupErrorContext(ChefStartupContext context, bool isCancelled, string exceptionsChain, string baseException, long serverErrorCode)
        {
            // LinkAction, its Link, ApiCommandResult and Page are dereferenced directly, so each
            // must be set on the context before this constructor runs.
            chefId = context.LinkAction.ChefId;
            chefLink = context.LinkAction.Link.ToString();
            isDataReady = context.IsDataReady;
            apiRequestResult = context.ApiCommandResult.ToString();
            // The popup and the page controller are recorded only as present or absent, not by
            // content.
            isPopupCreated = context.Popup != null;
            pageApplied = context.Page.ToString();
            isPageParametersCreated = context.IsPageParametersCreated;
            isPageViewDownloaded = context.IsPageViewDownloaded;
            areAdditionalResourcesDownloaded = context.AreAdditionalResourcesDownloaded;
            isPageControllerCreated = context.PageController != null;
            this.isCancelled = isCancelled;
            this.exceptionsChain = exceptionsChain;
            this.baseException = baseException;
            this.serverErrorCode = serverErrorCode;
        }
    }
}
