/*
 * Exposes as an int array the error codes for which logs are sent.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    public interface IErrorReporterSettings
    {
        int[] ErrorsWithLogSending { get; }
    }
}
