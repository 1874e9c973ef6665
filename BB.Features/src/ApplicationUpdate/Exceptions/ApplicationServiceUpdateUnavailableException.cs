/*
 * Sealed ApplicationUpdateException subtype carrying only a message, so callers can catch the
 * unavailable case separately.
 */
namespace BB.Features.ApplicationUpdate.Exceptions
{
    public sealed class ApplicationServiceUpdateUnavailableException : ApplicationUpdateException
    {
        public ApplicationServiceUpdateUnavailableException( string message ) : base( message )
        {
        }
    }
}
