namespace ApiCommunication.API.Infra.Conveyor
{
    /// <summary>
    /// The default value allows no retry and leaves IsSessionLess false.
    /// </summary>
    public struct RequestExecutionParams
    {
        public readonly bool IsRetryAllowed;
        /// <summary>
        /// The only field that can change after construction; the one-argument constructor sets it
        /// to false.
        /// </summary>
        public bool IsSessionLess;

        public RequestExecutionParams(bool wrapWithRetry)
        {
            IsRetryAllowed = wrapWithRetry;
            IsSessionLess = false;
        }

        public RequestExecutionParams(bool wrapWithRetry, bool ignoreSessionRestore)
        {
            IsRetryAllowed = wrapWithRetry;
            IsSessionLess = ignoreSessionRestore;
        }

        /// <summary>
        /// The named form the feature APIs call: each flag turns one handling of the request on or
        /// off. The conveyor acts on none of them; the request runs once, with its session.
        /// </summary>
        public RequestExecutionParams(bool isPrivateMessage = true, bool shouldUpdateSession = true,
            bool show502Error = true, bool isSerialized = false, bool notifyConnectionIssue = true,
            bool notifySessionEnd = false, bool isActivityKeepable = true, bool cancelOnReconnect = true,
            bool useCache = true, bool isErrorResponseThrowsException = false)
        {
            IsRetryAllowed = false;
            IsSessionLess = false;
        }
    }
}
