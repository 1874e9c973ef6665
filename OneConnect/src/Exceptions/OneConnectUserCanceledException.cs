/*
 * Exit-code exception with code USER_CANCELED, for a closed dialog or a page-reported cancel.
 */
namespace OneConnect.Exceptions
{
    public class OneConnectUserCanceledException : OneConnectExitCodeException
    {
        public OneConnectUserCanceledException(string message = null) : base(ExitCodes.UserCanceled, message)
        {
        }
    }
}
