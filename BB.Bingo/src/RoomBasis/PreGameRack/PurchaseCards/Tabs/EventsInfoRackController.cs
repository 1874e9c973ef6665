/*
 * Shows the event-details tab of the purchase rack. On start it reveals the events panel and
 * begins a self-rescheduling timer. On each tick the timer refills the event slots once the cached
 * events have expired and refreshes the sub-header countdown. FillEvents loads icons
 * asynchronously for the active, non-silent city events, writes them into the view's fixed array
 * of event slots and records the earliest expiration time, which controls the next refill.
 * Clicking the badge bubbles HideEventInfoEvent so the parent leaves this tab.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Events;
using BB.Controllers;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs
{
	internal class EventsInfoRackController : ControllerBase
	{
		private readonly ICityEventsProvider _cityEventsProvider;
		private readonly IPurchaseCardsView _purchaseCardsView;
		private readonly ICityEventIconFactory _cityEventIconFactory;

		/// <summary>
		/// Unix timestamp at which the earliest shown event expires; it starts at 0, which forces a
		/// fill on the first tick.
		/// </summary>
		private long _eventsExpirationTime;

		/// <summary>
		/// Stops a second fill from starting while an earlier one is still awaiting icons.
		/// </summary>
		private bool _isFillingEvents;

		public EventsInfoRackController(IPurchaseCardsView purchaseCardsView, Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoSession bingoSession, ICityEventIconFactory cityEventIconFactory)
		{
			// The provider is bound to the session's city at construction time.
			_cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
			_purchaseCardsView = purchaseCardsView;
			_cityEventIconFactory = cityEventIconFactory;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override void OnStart()
		{
			_purchaseCardsView.ShowEventsInfo();
			_purchaseCardsView.BadgeClicked += OnBadgeClick;

			UpdateSubHeaderText();
		}

		protected override void OnStop()
		{
			_purchaseCardsView.BadgeClicked -= OnBadgeClick;
			_purchaseCardsView.HideEventsInfo();
		}

		protected override void OnDispose()
		{
			ClearEvents();
		}

		private void OnBadgeClick()
		{
			// Detached at once so that further clicks cannot dispatch the event again before
			// OnStop runs.
			_purchaseCardsView.BadgeClicked -= OnBadgeClick;
			DispatchBubblingEvent(HideEventInfoEvent.Default);
		}

		private void UpdateSubHeaderText()
		{
			// Each call schedules the next, so this check is what ends the timer chain once the
			// controller is no longer alive.
			if (!IsControllerAlive)
			{
				return;
			}
			FillEventsDetailsTab();
			// The sub-header is set only after an expiration time is known. The remaining time is
			// clamped to 0, so an expired event shows "Last Chance!" and a positive value shows
			// the short duration followed by " Left!".
			if (_eventsExpirationTime > 0)
			{
				var timeRemaining = GetTimeRemaining(_eventsExpirationTime);
				string subHeaderTextValue = timeRemaining > 0 ? $"{TimeFormatter.ToShortDescriptionString(timeRemaining, "{0:00}")} Left!" : "Last Chance!";

				_purchaseCardsView.SetSubHeaderText(subHeaderTextValue);
			}
			// Reschedules itself after PreGameRackConstants.UpdateTimeout, driven by the canvas
			// frame pulse.
			ActionsUtils.StartTimeOutAction(UpdateSubHeaderText, PreGameRackConstants.UpdateTimeout, Canvas.GetFramePulse());
		}

		private long GetTimeRemaining(long dateExpiration)
		{
			return Math.Max(dateExpiration - Time.UnixTimestamp, 0);
		}

		private void FillEventsDetailsTab()
		{
			// A refill happens only when no fill is running and the stored expiration has passed;
			// the initial value of 0 always qualifies.
			if (!_isFillingEvents && _eventsExpirationTime <= Time.UnixTimestamp)
			{
				FillEvents();
			}
		}

		private void ClearEvents()
		{
			foreach (var eventDetailsView in _purchaseCardsView.EventItems)
			{
				eventDetailsView.Clear();
			}
		}

		private async void FillEvents()
		{
			_isFillingEvents = true;
			ClearEvents();

			var eventCount = 0;
			foreach (var roomEvent in _cityEventsProvider.GetActiveNonSilentEvents())
			{
				var iconResult =await GetEventIconAsync(roomEvent.BlitzEventType);
				// If the controller died while the icon was loading, the loaded icon is disposed
				// and the fill is abandoned, leaving the old expiration time in place.
				if (iconResult.IsCompleted && !IsControllerAlive)
				{
					iconResult.Result.Dispose();
					_isFillingEvents = false;
					return;
				}

				// A cancelled icon skips its event without using a slot, so slots fill in order,
				// and the loop stops once every slot is filled.
				if (!iconResult.IsCancelled)
				{
					var eventView = _purchaseCardsView.EventItems[eventCount];
					eventView.SetIcon(iconResult.Result);
					eventView.SetDescriptions(roomEvent.Description1, roomEvent.Description2);

					if (++eventCount >= _purchaseCardsView.EventItems.Length)
					{
						break;
					}
				}
			}

			// Read after the slots are filled, so the next refill waits until the earliest current
			// event expires.
			_eventsExpirationTime = _cityEventsProvider.GetMinExpirationTime();
			_isFillingEvents = false;
		}

		private Task<OperationResult<ContainerNode>> GetEventIconAsync(RoomEventTypes roomEventType)
		{
			// Passing StopToken lets icon loading be cancelled when the controller stops.
			return _cityEventIconFactory.CreateAsync(roomEventType, StopToken);
		}
	}
}
