/*
 * Immutable outcome of an app request. The id is never null because a null id becomes an empty
 * string, while the recipients collection is stored as given.
 */
namespace Facebook.Common.Model
{
    using System.Collections.Generic;

    public class AppRequestResult
    {
        public readonly string RequestId;

        /// <summary>
        /// Invited users results. Does not include cancelled invites.
        /// </summary>
        public readonly IReadOnlyCollection<string> RequestRecipients;

        public AppRequestResult(string requestId, IReadOnlyCollection<string> recipients)
        {
            RequestId = requestId ?? string.Empty;
            RequestRecipients = recipients;
        }
    }
}
