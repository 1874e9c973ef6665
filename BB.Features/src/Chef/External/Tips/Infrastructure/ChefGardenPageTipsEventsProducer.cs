/*
 * Turns the chef aggregator's garden collect requests, for one ingredient or for all, into
 * HideTipRequested so that a shown tip closes when collecting starts. It subscribes in the
 * constructor and must be disposed to unsubscribe. This class never raises
 * ShowTipsCancellationRequested.
 */
using System;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
	internal class ChefGardenPageTipsEventsProducer : IChefTipsEventsProducer, IDisposable
	{
		private readonly ChefEventAggregator _eventAggregator;
		public event Action ShowTipsCancellationRequested = () => { };

		public event Action HideTipRequested = () => { };

		public ChefGardenPageTipsEventsProducer(ChefEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;

			_eventAggregator.GardenCollectIngredientRequested.Subscribe(OnGardenAnyCollectIngredientsRequested);
			_eventAggregator.GardenCollectAllIngredientsRequested.Subscribe(OnGardenAnyCollectIngredientsRequested);
		}
		
		public void Dispose()
		{
			_eventAggregator.GardenCollectIngredientRequested.Unsubscribe(OnGardenAnyCollectIngredientsRequested);
			_eventAggregator.GardenCollectAllIngredientsRequested.Unsubscribe(OnGardenAnyCollectIngredientsRequested);
		}

		private void OnGardenAnyCollectIngredientsRequested()
		{
			HideTipRequested();
		}
	}
}
