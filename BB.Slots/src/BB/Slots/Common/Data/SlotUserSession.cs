/*
 * Keeps per-slot user state in its own fields: city id, high-roller flag, player ids and a
 * free-spins-forever model. Balance, city progress and collection are read through from the shared
 * GameSession, keyed by CityId. The constructor subscribes LevelUp to the aggregator's CityLevelUp
 * event and Dispose removes it, so level-ups update the session's level data only until Dispose.
 */
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Slots.Common.Flow;
using BB.Slots.Features.FreeSpinsForever.Common.Model;
using Telrania.BB.Ioc.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SlotUserSession : ISlotUserSession, ISlotInfoProvider, IDisposable
	{
		private readonly MachineEventsAggregator _aggregator;

		private readonly GameSession _session;

		private readonly HashSet<string> _playerIds;

		public int CityId { get; set; }

		public int MappedCityId { get; set; }

		public bool IsHighRoller { get; set; }

		public long Balance => _session.UserInventory.Coins;

		public IReadOnlyCollection<string> PlayerIds => _playerIds;

		/// <summary>
		/// Read on each access with the current CityId, so changing CityId points this and
		/// Collection at another city's entries.
		/// </summary>
		public CityProgressModel CityProgress => _session.CityLevels[CityId];

		public FreeSpinsForeverModel FreeSpinsForever { get; private set; }

		public Collection Collection => _session.Collections[CityId];

		public SlotUserSession(MachineEventsAggregator aggregator, GameSession session)
		{
			_aggregator = aggregator;
			_session = session;
			_playerIds = new HashSet<string>();
			_aggregator.CityLevelUp.Subscribe(LevelUp);
		}

		/// <summary>
		/// The HashSet ignores an id that is already present, and removing an absent id does
		/// nothing.
		/// </summary>
		public void AddPlayerId(string id)
		{
			_playerIds.Add(id);
		}

		public void RemovePlayerId(string id)
		{
			_playerIds.Remove(id);
		}

		public void SetFreeSpinsForever(FreeSpinsForeverModel model)
		{
			FreeSpinsForever = model;
		}

		public void SetCityProgress(CityProgressModel progress)
		{
			// The old value is read before it is overwritten, so CityProgressChanged listeners
			// receive the (old, new) pair.
			CityProgressModel oldValue = _session.CityLevels[CityId];
			_session.CityLevels[CityId] = progress;
			_aggregator.CityProgressChanged.Raise(new Tuple<CityProgressModel, CityProgressModel>(oldValue, progress));
		}

		public void Dispose()
		{
			_aggregator.CityLevelUp.Unsubscribe(LevelUp);
		}

		private void LevelUp(Tuple<CityProgressModel, long> values)
		{
			// Unlike SetCityProgress, this writes the new progress without raising
			// CityProgressChanged, and it ignores the long in Item2.
			_session.CityLevels[CityId] = values.Item1;
		}
	}
}
