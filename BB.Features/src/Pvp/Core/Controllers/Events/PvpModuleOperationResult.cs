/*
 * Outcome of a module operation: a status, plus an error message and code only when it failed.
 * Canceled and Completed are shared instances with code 0 and a null message. Failures come only
 * from CreateFailed, since both constructors are private.
 */
namespace BB.Features.Pvp.Core.Controllers.Events
{
    internal class PvpModuleOperationResult
    {
        public static readonly PvpModuleOperationResult Canceled = new(PvpModuleOperationStatus.Canceled);
        public static readonly PvpModuleOperationResult Completed = new(PvpModuleOperationStatus.Completed);

        public static PvpModuleOperationResult CreateFailed(string errorMessage, int errorCode)
        {
            return new PvpModuleOperationResult(errorMessage, errorCode);
        }
        
        private PvpModuleOperationResult(string errorMessage, int errorCode)
        {
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
            Status = PvpModuleOperationStatus.Failed;
        }

        private PvpModuleOperationResult(PvpModuleOperationStatus status)
        {
            Status = status;
        }

        public int ErrorCode { get; }
        public string ErrorMessage { get; }
        public PvpModuleOperationStatus Status { get; }
    }
}
