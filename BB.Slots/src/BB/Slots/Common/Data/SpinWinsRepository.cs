/*
 * Holds at most one WinIndicatorData per RewardEvent. GetWinIndicatorData consumes the entry: a
 * second read of the same event returns WinIndicatorData.Empty, and so does a read of an event
 * that was never stored.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Modules.Common.Data;
using Telrania.BB.Ioc.Attributes;
using System.Collections.Generic;
using System.Diagnostics;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SpinWinsRepository : ISpinWinsRepository
	{
		private readonly Dictionary<RewardEvent, WinIndicatorData> _spinWinData;

		public SpinWinsRepository()
		{
			_spinWinData = new Dictionary<RewardEvent, WinIndicatorData>();
		}

		public void Add(RewardEvent rewardEvent, WinIndicatorData data)
		{
			// Storing an event twice overwrites the old data; the break only pauses an attached
			// debugger.
			if (_spinWinData.ContainsKey(rewardEvent) && Debugger.IsAttached)
			{
				Debugger.Break();
			}
			_spinWinData[rewardEvent] = data;
		}

		public bool Contains(RewardEvent rewardEvent)
		{
			return _spinWinData.ContainsKey(rewardEvent);
		}

		public WinIndicatorData GetWinIndicatorData(RewardEvent rewardEvent)
		{
			if (!_spinWinData.TryGetValue(rewardEvent, out var value))
			{
				value = WinIndicatorData.Empty;
			}
			else
			{
				_spinWinData.Remove(rewardEvent);
			}
			return value;
		}

		public void Remove(RewardEvent rewardEvent)
		{
			_spinWinData.Remove(rewardEvent);
		}
	}
}
