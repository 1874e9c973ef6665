/*
 * Immutable data for one video player event. The constructor sets its readonly fields once.
 * VideoPlayerInstrumentation reads Type, TimeFromStart and VideoShownTime from it.
 */
using System;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
	public class VideoPlayerInstrumentationContext
	{
		public readonly VideoPlayerInstrumentationType Type;
		public readonly TimeSpan TimeFromStart;
		public readonly TimeSpan VideoLength;
		public readonly DateTime VideoShownTime;

		public VideoPlayerInstrumentationContext(VideoPlayerInstrumentationType type, TimeSpan timeFromStart, TimeSpan videoLength, DateTime videoShownTime)
		{
			Type = type;
			TimeFromStart = timeFromStart;
			VideoLength = videoLength;
			VideoShownTime = videoShownTime;
		}
	}
}
