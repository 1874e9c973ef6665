/*
 * Sealed ApplicationUpdateException subtype carrying only a message, so callers can catch user
 * cancellation separately.
 */
namespace BB.Features.ApplicationUpdate.Exceptions
{
    public sealed class ApplicationUpdateUserCanceledException : ApplicationUpdateException
    {
        public ApplicationUpdateUserCanceledException( string message ) : base( message )
        {
        }
    }
}
