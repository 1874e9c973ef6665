/*
 * Human-readable root-cause messages for payment verification that failed, was interrupted or was
 * postponed.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    public static class ErrorRootCauses
    {
        public const string UnhandledExceptionOccured = "Verification is failed due to unhandled exception.";
        public const string UnexpectedHttpError = "Verification is failed due unexpected behaviour related to http infrastructure.";
        public const string ExpectedHttpError = "Verification is failed due http infrastructure error.";
        /// <summary>
        /// This is a composite format string with one placeholder. For example,
        /// string.Format(PostponedForCurrentSessionFormat, "timeout") yields: Verification is
        /// postponed due 'timeout'.
        /// </summary>
        public const string PostponedForCurrentSessionFormat = "Verification is postponed due '{0}'.";
        public const string ExceedingRecoveryTime = "Verification is interrupted due exceeding time period for transaction recovery.";
        public const string TransactionBelongsToAnotherUser = "Verification is interrupted and postponed because transaction does belongs to another user.";
        public const string UnrecoverableError = "Verification is failed due server error. Transaction will be closed as unrecoverable.";
        /// <summary>
        /// This text is identical to UnexpectedServerError, so comparing message strings cannot
        /// tell these two causes apart.
        /// </summary>
        public const string FailedAndPostponedError = "Verification is failed and postponed due server error.";
        public const string VerifiedWithDeveloperError = "Verification is completed with non-ordinal case.";
        public const string UnexpectedServerError = "Verification is failed and postponed due server error.";
        public const string FacebookPurchaseIsPending = "Verification is failed due to Facebook pending purchase.";
    }
}
