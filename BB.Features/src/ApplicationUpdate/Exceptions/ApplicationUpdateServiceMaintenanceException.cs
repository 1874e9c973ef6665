/*
 * Sealed ApplicationUpdateException subtype carrying only a message, so callers can catch the
 * maintenance case separately.
 */
namespace BB.Features.ApplicationUpdate.Exceptions
{
    public sealed class ApplicationUpdateServiceMaintenanceException : ApplicationUpdateException
    {
        public ApplicationUpdateServiceMaintenanceException( string message ) : base( message )
        {
        }
    }
}
