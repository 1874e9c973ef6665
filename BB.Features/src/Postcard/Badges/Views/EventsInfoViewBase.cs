/*
 * Base for views that list city events, with an icon and two description lines per row.
 * FillEventDetails hides the info button for one or no events. Otherwise it clears the rows and
 * loads icons one at a time into as many rows as both lists allow. A single cancellation token,
 * cancelled on dispose, covers every icon load, and _fillVersion lets a newer fill stop an older
 * one that is still waiting for an icon.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Badges;
using BB.Features.Badges.Views;
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using Core;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Postcard.Badges.Views
{
    public abstract class EventsInfoViewBase : UiControl
    {
        private readonly ICityEventIconFactory _cityEventIconFactory;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Raised by each fill. A fill that sees a different value after an await has been
        /// superseded.
        /// </summary>
        private int _fillVersion;

        protected abstract EventDetailsView[] EventItems { get; }

        protected EventsInfoViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ICityEventIconFactory cityEventIconFactory)
            : base(rootNode, contentManager)
        {
            _cityEventIconFactory = cityEventIconFactory;
        }

        protected override void OnDispose()
        {
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// async void: callers can't await this. A second fill while icons load ends the first
        /// one's loop.
        /// </summary>
        protected async void FillEventDetails(EventsInfoModel dataModel)
        {
            var fillVersion = ++_fillVersion;

            // The version is bumped first, so even this early exit stops an older fill, but the
            // rows themselves are not cleared.
            if (dataModel.Events.Length <= 1)
            {
                HideInfoBtn();
                return;
            }

            ClearEventsItems();

            ShowInfoBtn();

            // For example, 5 events and 3 rows fill rows 0 to 2, and the extra events are not
            // shown.
            var count = Math.Min(dataModel.Events.Length, EventItems.Length);
            for (int i = 0; i < count; i++)
            {
                var roomEvent = dataModel.Events[i];
                var icon = await GetEventIconAsync(roomEvent.BlitzEventType);

                // A cancelled load leaves that row empty, and the loop goes on to the next event.
                if (icon.IsCancelled)
                {
                    continue;
                }

                // The view was disposed or refilled during the await. An icon that did finish must
                // be disposed here, since nothing else holds it.
                if (_cancellationTokenSource.IsCancellationRequested || fillVersion != _fillVersion)
                {
                    if (icon.IsCompleted)
                    {
                        icon.Result.Dispose();
                    }

                    return;
                }

                var item = EventItems[i];
                item.SetIcon(icon.Result);
                item.SetDescriptions(roomEvent.Description1, roomEvent.Description2);
            }
        }

        private Task<OperationResult<ContainerNode>> GetEventIconAsync(RoomEventTypes eventType)
        {
            return _cityEventIconFactory.CreateAsync(eventType, _cancellationTokenSource.Token);
        }

        private void ClearEventsItems()
        {
            foreach (var eventDetailsView in EventItems)
            {
                eventDetailsView.Clear();
            }
        }

        protected abstract void ShowInfoBtn();

        protected abstract void HideInfoBtn();
    }
}
