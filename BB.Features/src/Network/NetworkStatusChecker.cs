/*
 * Asks the network status monitor for a check once when it is created, and again each time the
 * game resumes. It keeps the resume subscription until disposed.
 */
using System;
using BB.Features.Composition.Infra;
using Core.Network;

namespace BB.Features.Network
{
	internal class NetworkStatusChecker : IRootScopeInitializer, IDisposable
	{
		private readonly INetworkStatusMonitor _networkStatusMonitor;
		private readonly GameEventAggregator _gameEventAggregator;

		public NetworkStatusChecker(INetworkStatusMonitor networkStatusMonitor, GameEventAggregator gameEventAggregator)
		{
			_networkStatusMonitor = networkStatusMonitor;
			_gameEventAggregator = gameEventAggregator;

			_gameEventAggregator.GameResumed.Subscribe(OnGameResumed);
			// This first check runs in the constructor because no resume event precedes startup.
			_networkStatusMonitor.Check();
		}

		private void OnGameResumed()
		{
			_networkStatusMonitor.Check();
		}
		
		public void Dispose() 
		{
			// Removes the same handler that was added, so the monitor is not asked to check again
			// after the scope is disposed.
			_gameEventAggregator.GameResumed.Unsubscribe(OnGameResumed);
		}
	}
}
