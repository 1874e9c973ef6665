/*
 * Shares the event banner logic with derived views. AsEvent decides which of four abstract Show
 * methods to call. SetCountdown writes through the renderer and formatter fields that a derived
 * view assigns.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.CityEvents.Models;
using BB.Features.FeaturedDocks.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Process;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using static BB.Utils.TimeFormatter;

namespace BB.Features.FeaturedDocks.Views
{
    public abstract class CardBannerViewBase : UiControl
    {
        protected const string EventEndedText = "Event Ended";
        /// <summary>
        /// Both stay null unless a derived Show method assigns them, so SetCountdown depends on
        /// that having happened first.
        /// </summary>
        protected ITextLineRenderer TextLineRenderer;
        protected Func<long, string> TimeDescriptionString;

        protected abstract void ShowActiveMegaEvent();
        protected abstract void ShowActiveEvent(string title);
        protected abstract void ShowEndedMegaEvent();
        protected abstract void ShowEndedEvent(RoomEventModel model);

        protected CardBannerViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {

        }

        public void SetCountdown(long time)
        {
            TextLineRenderer.Text = TimeDescriptionString(time);
        }

        public void AsEvent(RoomEventModel[] eventModels)
        {
            var activeEventsNumber = eventModels.Count(e => e.IsActive);
            if (activeEventsNumber > 1)
            {
                ShowActiveMegaEvent();
                return;
            }

            // Reached only with exactly one active event, since any count above one has already
            // returned.
            if (activeEventsNumber > 0)
            {
                var activeEvent = eventModels.First(e => e.IsActive);
                ShowActiveEvent(activeEvent.Title);
                return;
            }

            // Gets the number of events sharing the latest EndTime and the first such event; a tie
            // shows the ended mega look.
            var (numberOfLastEndedEvents, lastEndedEvent) = GetLastEndedEvent(eventModels);
            if (numberOfLastEndedEvents > 1)
            {
                ShowEndedMegaEvent();
                return;
            }

            ShowEndedEvent(lastEndedEvent);
        }

        /// <summary>
        /// Example: EndTimes 3, 7, 7, 2 give a count of 2 and the first event ending at 7; an empty
        /// array gives 0 and null.
        /// </summary>
        private static Tuple<int, RoomEventModel> GetLastEndedEvent(RoomEventModel[] eventModels)
        {
            var lastEnd = long.MinValue;
            var count = 0;
            RoomEventModel lastEndedEvent = null;
            foreach (var evt in eventModels)
            {
                if (evt.EndTime > lastEnd)
                {
                    lastEnd = evt.EndTime;
                    count = 1;
                    lastEndedEvent = evt;
                    continue;
                }

                if (evt.EndTime == lastEnd)
                {
                    count++;
                }
            }

            return new Tuple<int, RoomEventModel>(count, lastEndedEvent);
        }
    }
}
