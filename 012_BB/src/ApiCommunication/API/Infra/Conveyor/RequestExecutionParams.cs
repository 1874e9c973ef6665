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
    }
}
