/*
 * Sends a report already in string form and returns an ErrorResponse asynchronously.
 */
namespace BB.Features.ErrorHandling.ErrorReporter.Communication
{
    using System.Threading.Tasks;

    internal interface IErrorReporterApi
    {
        Task<ErrorResponse> ReportErrorAsync(string report);
    }
}
