/*
 * Open and tutorial reports are synchronous; close and break reports are asynchronous and return
 * an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Piggy.Common.Data;
using Core;

namespace BB.Features.Piggy.Common
{
	public interface IPiggyAnalytics
	{
		void ReportPiggyOpen(PiggySource source);

		void ReportPiggyTutorial();

		Task<IOperationResult> ReportPiggyCloseAsync(CancellationToken token);

		Task<IOperationResult> ReportPiggyBreakAsync(CancellationToken token);
	}
}
