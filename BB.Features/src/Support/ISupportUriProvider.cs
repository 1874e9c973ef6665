using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Support
{
    public interface ISupportUriProvider
    {
        /// <summary>
        /// Returns the support link to be called by <see cref="IOpenSupportPageCommand.ExecuteAsync(BB.Controllers.IViewContext,System.Threading.CancellationToken)"/>.
        /// </summary>
        /// <param name="errorCode">Required. Client ErrorCode.</param>
        /// <param name="logId">Optional. Log ID. Passed only if all the logs were sent (for the conforming platforms and providers only).</param>
        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        string GetUri(int errorCode, string logId);
    }
}
