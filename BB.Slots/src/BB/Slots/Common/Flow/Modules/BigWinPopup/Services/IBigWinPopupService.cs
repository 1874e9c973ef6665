/*
 * Shows a big win popup for the given data as a cancelable task.
 */
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Services
{
	internal interface IBigWinPopupService
	{
		Task ShowBigWinAsync(BigWinPopupData data, CancellationToken token);
	}
}
