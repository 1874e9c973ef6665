/*
 * Default report builder settings that cap report log text at 10000 characters.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    internal class DefaultReportBuilderSettings : IReportBuilderSettings
    {
        public int LogMaxLength => 10000;
    }
}
