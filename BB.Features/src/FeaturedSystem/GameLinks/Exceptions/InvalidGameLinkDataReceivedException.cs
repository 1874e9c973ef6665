/*
 * Application exception that carries only a message, passed through to AppException.
 */
using Core;

namespace BB.Features.FeaturedSystem.GameLinks.Exceptions
{
    public class InvalidGameLinkDataReceivedException : AppException
    {
        public InvalidGameLinkDataReceivedException(string message) : base(message)
        {
        }
    }
}
