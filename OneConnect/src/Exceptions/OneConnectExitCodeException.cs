/*
 * Exception carrying an exit code string and an optional description for callers to switch on.
 */
namespace OneConnect.Exceptions
{
    public class OneConnectExitCodeException : OneConnectException
    {
        public readonly string Code;
        public readonly string Description;
        /// <summary>
        /// The message reads code, space, colon, space, description; with a null description it
        /// ends after the colon.
        /// </summary>
        public OneConnectExitCodeException(string code, string message = null) : base(code + " : " + message)
        {
            Code = code;
            Description = message;
        }
    }
}
