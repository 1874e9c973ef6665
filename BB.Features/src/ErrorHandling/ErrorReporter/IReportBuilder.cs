/*
 * Internal step turning a ReportableError into an ErrorReport DTO, while the API sends a string.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    using Core;
    using BB.Features.ErrorHandling.ErrorReporter.Dto;

    internal interface IReportBuilder
    {
        ErrorReport BuildReport(ReportableError error);
    }
}
