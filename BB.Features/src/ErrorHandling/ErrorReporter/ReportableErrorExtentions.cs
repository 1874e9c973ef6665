/*
 * Fluent helpers that set ErrorContext on the same ReportableError and return it, so a later call
 * replaces an earlier context. WithIxtalorErrorContextBase attaches a new IxtalorErrorContextBase.
 */
using BB.Features.Ixtalor;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    public static class ReportableErrorExtentions
    {
        public static ReportableError WithErrorContext(this ReportableError reportableError, ErrorContextBase context)
        {
            reportableError.ErrorContext = context;
            return reportableError;
        }

        public static ReportableError WithIxtalorErrorContextBase(this ReportableError reportableError)
        {
            return reportableError.WithErrorContext(new IxtalorErrorContextBase());
        }
    }
}
