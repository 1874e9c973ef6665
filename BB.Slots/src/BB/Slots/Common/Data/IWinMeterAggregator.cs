/*
 * Contract for the current win-indicator value, which can be set, added to either synchronously or
 * as a task, and cleared; it extends IDisposable, so its owner must dispose it.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Data
{
	public interface IWinMeterAggregator : IDisposable
	{
		WinIndicatorData Current { get; }

		void SetWin(WinIndicatorData data);
		void AddWin(WinIndicatorData data, CancellationToken token);
		Task AddWinAsync(WinIndicatorData data, CancellationToken token);

		void ClearWin();
	}
}
