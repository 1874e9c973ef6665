/*
 * Sends a custom analytics event when a chef set video player is closed. The video type label is
 * computed once at construction from the session's category sets. Each closed event carries the
 * restaurant, feature, video type, rounded timings and the current Unix timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Infrastructure.Instrumentation
{
    internal class ChefSetVideoPlayerInstrumentation : IVideoPlayerInstrumentation
    {
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly ChefSession _chefSession;
        private readonly ulong _featureId;
        private readonly string _videoType;

        public ChefSetVideoPlayerInstrumentation(ulong featureId,
                                                 IGameInstrumentationFacade gameInstrumentationFacade,
                                                 ChefSession chefSession)
        {
            _featureId = featureId;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _chefSession = chefSession;
            // Must come after the session is assigned, because GetVideoType reads _chefSession.
            _videoType = GetVideoType(featureId);
        }

        public void SendInstrumentation(VideoPlayerInstrumentationContext context)
        {
            // Only Closed events are reported; every other type returns without sending anything.
            if (context.Type != VideoPlayerInstrumentationType.Closed)
            {
                return;
            }

            var properties =
                new Dictionary<string, object>
                    {
                        { "action", "chefSet" },
                        { "restaurantId", _chefSession.Id },
                        { "featureId", _featureId },
                        { "videoType", _videoType },
                        { "secondsFromStart", GetRoundSeconds(context.TimeFromStart) },
                        { "videoLength", GetRoundSeconds(context.VideoLength) },
                        { "eventTimestamp", Time.UnixTimestamp }
                    };

            _gameInstrumentationFacade.SendCustomEvent("chefVideo", properties);
        }

        /// <summary>
        /// The group id is ignored and the same instance is returned, so grouped and ungrouped
        /// players report identically.
        /// </summary>
        public IVideoPlayerInstrumentation WithGroupId(string instrumentationGroupId)
        {
            return this;
        }

        private string GetVideoType(ulong featureId)
        {
            // The first set whose video feature id matches wins. No match yields "secret", and a
            // match with OrderId 3 yields "set3".
            var set = _chefSession.Restaurant.CategorySets.FirstOrDefault(@set => @set.SetVideoFeatureId == featureId);

            if (set == null)
            {
                return "secret";
            }

            return $"set{set.OrderId}";
        }

        private static int GetRoundSeconds(TimeSpan time)
        {
            // Math.Round defaults to round-half-to-even, so 2.5 s gives 2 and 3.5 s gives 4.
            return (int)Math.Round(time.TotalSeconds);
        }
    }
}
