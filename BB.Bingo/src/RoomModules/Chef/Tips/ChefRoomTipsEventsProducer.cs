/*
 * Turns room events into the signals chef tips listen to. Buying cards raises a request to cancel
 * showing tips, and a user round starting raises a request to hide the current tip. Subscriptions
 * are made in the constructor and removed in Dispose.
 */
using System;
using BB.Bingo.Room.Common.Events;
using BB.Features.Chef.External.Tips.Infrastructure;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ChefRoomTipsEventsProducer : IChefTipsEventsProducer, IDisposable
	{
		private readonly BingoEventAggregator _eventAggregator;
		
		/// <summary>
		/// Both events start with an empty handler, so Invoke works even with no subscribers.
		/// </summary>
		public event Action ShowTipsCancellationRequested = () => { };
		public event Action HideTipRequested = () => { };
		
		public ChefRoomTipsEventsProducer(BingoEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
			_eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
			_eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
		}

		public void Dispose()
		{
			_eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
			_eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
		}
		
		private void OnCardsBuying(int cardsCount)
		{
			ShowTipsCancellationRequested.Invoke();
		}
		
		private void OnUserRoundStarting()
		{
			HideTipRequested.Invoke();
		}
	}
}
