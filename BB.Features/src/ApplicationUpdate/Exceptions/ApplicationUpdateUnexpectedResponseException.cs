/*
 * Sealed ApplicationUpdateException subtype carrying only a message, so callers can catch
 * unexpected responses separately.
 */
namespace BB.Features.ApplicationUpdate.Exceptions
{
    public sealed class ApplicationUpdateUnexpectedResponseException : ApplicationUpdateException
    {
        public ApplicationUpdateUnexpectedResponseException( string message ) : base( message )
        {
        }
    }
}
