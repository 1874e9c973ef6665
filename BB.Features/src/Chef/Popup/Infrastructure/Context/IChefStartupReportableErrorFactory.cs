/*
 * Turns a chef startup context into a reportable error, noting whether startup was cancelled.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal interface IChefStartupReportableErrorFactory
    {
        ReportableError Create(ChefStartupContext context, bool isCancelled);
    }
}
