/*
 * Common base, deriving from AppException, for every application update exception type shown here.
 */
using Core;

namespace BB.Features.ApplicationUpdate.Exceptions
{
    public class ApplicationUpdateException : AppException
    {
        public ApplicationUpdateException( string message ) : base( message )
        {
        }
    }
}
