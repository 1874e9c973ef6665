/*
 * Reads LogMaxLength once from the dynamic config key error_reporter:log_max_length, so an
 * existing instance never sees later config changes.
 */
using DynamicConfig;

namespace BB.Features.ErrorHandling.ErrorReporter
{
	internal class ReportBuilderSettings : IReportBuilderSettings
	{
		public int LogMaxLength { get; }

		public ReportBuilderSettings(IDynamicConfig dynamicConfig)
		{
			LogMaxLength = dynamicConfig.Get<int>("error_reporter:log_max_length");
		}
	}
}
