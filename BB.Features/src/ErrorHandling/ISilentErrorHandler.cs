/*
 * Synchronous handling of a ReportableError, returning nothing; IErrorHandler builds on it.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Features.ErrorHandling.ErrorReporter;

    public interface ISilentErrorHandler
    {
        void Handle(ReportableError error);
    }
}
