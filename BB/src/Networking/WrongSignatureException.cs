/*
 * Network exception carrying a message and request URI for signature errors.
 */
using Core;

namespace BB.Networking
{
	public class WrongSignatureException : NetworkException
    {
        public WrongSignatureException(string message, string requestUri) : base(message, requestUri)
        {
        }
    }
}
