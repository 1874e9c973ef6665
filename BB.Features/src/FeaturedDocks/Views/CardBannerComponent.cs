/*
 * Drives a card's banner. Each As method switches the ribbons container to one named visual state,
 * and the event path also fills the title and time texts. The active states store a renderer and a
 * formatting function in shared fields. SetCountdown later uses that pair to redraw the remaining
 * time, so one of those states must have run first. AsEvent picks one of four event looks from how
 * many events are active or share the latest end time.
 */
using System;
using System.Linq;
using BB.Features.CityEvents.Models;
using BB.Features.FeaturedDocks.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.Utils.TimeFormatter;

namespace BB.Features.FeaturedDocks.Views
{
    public class CardBannerComponent : ICardBannerComponent, IBanner
    {
        /// <summary>
        /// Holds the named ribbon states; every As and Show method in this class picks one by its
        /// string id.
        /// </summary>
        private readonly IControlComponentHolder _ribbonStates;
        private readonly TextRendererNode _timeText;
        private readonly TextRendererNode _titleText;
        protected const string EventEndedText = "Event Ended";
        /// <summary>
        /// Assigned here, together with TimeDescriptionString, only by AsClosing,
        /// ShowActiveMegaEvent and ShowActiveEvent, and null until one of them runs.
        /// </summary>
        protected ITextLineRenderer TextLineRenderer;
        protected Func<long, string> TimeDescriptionString;

        /// <summary>
        /// Looks up the three child nodes by id once; every later call reuses these references.
        /// </summary>
        public CardBannerComponent(ContainerNode rootNode)
        {
            _ribbonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ribbons_container");
            _timeText = rootNode.FindByIdAndVerify<TextRendererNode>("txt_time");
            _titleText = rootNode.FindByIdAndVerify<TextRendererNode>("txt_title");
        }

        /// <summary>
        /// The value goes through whichever formatter the last active state chose, into whichever
        /// text renderer that state picked.
        /// </summary>
        public void SetCountdown(long time)
        {
            TextLineRenderer.Text = TimeDescriptionString(time);
        }

        /// <summary>
        /// Two or more active events give the mega ribbon, and exactly one gives the common ribbon
        /// with its title. With none, the number of events sharing the latest EndTime chooses
        /// between the ended mega and the ended single look. An empty array reaches ShowEndedEvent
        /// with a null model.
        /// </summary>
        public void AsEvent(RoomEventModel[] eventModels)
        {
            var activeEventsNumber = eventModels.Count(e => e.IsActive);
            if (activeEventsNumber > 1)
            {
                ShowActiveMegaEvent();
                return;
            }

            if (activeEventsNumber == 1)
            {
                var activeEvent = eventModels.First(e => e.IsActive);
                ShowActiveEvent(activeEvent.Title);
                return;
            }

            // Example: no active events with EndTimes 5, 9, 9 give a count of 2, so the ended mega
            // ribbon shows; with 5, 9 the count is 1 and the event ending at 9 is shown.
            var (numberOfLastEndedEvents, lastEndedEvent) = GetLastEndedEvent(eventModels);
            if (numberOfLastEndedEvents > 1)
            {
                ShowEndedMegaEvent();
                return;
            }

            ShowEndedEvent(lastEndedEvent);
        }

        public void AsNew()
        {
            _ribbonStates.ToState("new_ribbon");
        }

        public void AsClassic()
        {
            _ribbonStates.ToState("classics_ribbon");
        }

        public void AsSale(TimeSpan time, string header = "")
        {
            _ribbonStates.ToState("default");
        }

        public void AsClosing(TimeSpan timeSpan)
        {
            _ribbonStates.ToState("closing_soon_ribbon");
            TextLineRenderer = _timeText.TextLineRenderer;
            TimeDescriptionString = time => time.ToMajorAndMinorDescriptionString(new TimeFormatter.Settings(format: "{0:00}", separator: " "));
        }

        public void AsHighRoller()
        {
            _ribbonStates.ToState("high_roller_ribbon");
        }

        public void AsDefault()
        {
            _ribbonStates.ToState("default");
        }

        public void AsElite()
        {
            _ribbonStates.ToState("elite_ribbon");
        }

        protected void ShowActiveMegaEvent()
        {
            // The mega ribbon counts down in the time text, as does a single active event.
            _ribbonStates.ToState("mega_event_map_ribbon");
            TextLineRenderer = _timeText.TextLineRenderer;
            TimeDescriptionString = time => time.ToShortDescriptionString(new TimeFormatter.Settings(format: "{0:00}"));
        }

        /// <summary>
        /// Only the time text is set; the title text keeps whatever it last held.
        /// </summary>
        protected void ShowEndedMegaEvent()
        {
            _ribbonStates.ToState("mega_event_large_ribbon");
            _timeText.SetText(EventEndedText);
        }

        protected void ShowActiveEvent(string title)
        {
            _ribbonStates.ToState("events_common_ribbon");
            // The title is shown in the title text and the countdown goes to the time text.
            _titleText.SetText(title);
            TextLineRenderer = _timeText.TextLineRenderer;
            TimeDescriptionString = time => time.ToShortDescriptionString(new TimeFormatter.Settings(format: "{0:00}"));
        }

        protected void ShowEndedEvent(RoomEventModel model)
        {
            _ribbonStates.ToState("events_common_ribbon");
            _timeText.SetText(EventEndedText);
            _titleText.SetText(model.Title);
        }


        /// <summary>
        /// Finds the greatest EndTime, and how many events share it, in one pass. A later event
        /// with an equal EndTime only raises the count, so the returned event is the first one to
        /// reach the maximum.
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
