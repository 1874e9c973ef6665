/*
 * Report building setting holding one int limit, LogMaxLength.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    internal interface IReportBuilderSettings
    {
        int LogMaxLength { get; }
    }
}
