/*
 * Builds a "blitz_video_impression" event for one video source and sends it as an
 * instrument-client event through the facade. An optional group id set earlier is added when
 * present.
 */
using System.Collections.Generic;
using BB.MonosyneExt;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
	public class VideoPlayerInstrumentation : IVideoPlayerInstrumentation
	{
		private readonly ulong _sourceId;
		private readonly VideoType _videoType;
		private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

		private string _groupId;

		public VideoPlayerInstrumentation(VideoType videoType, ulong sourceId, IGameInstrumentationFacade gameInstrumentationFacade)
		{
			_sourceId = sourceId;
			_videoType = videoType;
			_gameInstrumentationFacade = gameInstrumentationFacade;
		}

		public void SendInstrumentation(VideoPlayerInstrumentationContext context)
		{
			// For example, a CityVideo with source 42 at 12.9 seconds gives {"cityId": 42,
			// "video_type": "city video", "secondsFromStart": 12, ...}. The cast truncates the
			// seconds.
			var parameters = new Dictionary<string, object>
			{
				{VideoInstrumentationHelper.GetIdFieldNameBy(_videoType), _sourceId},
				{"video_type", VideoInstrumentationHelper.GetVideoTypeAliasBy(_videoType)},
				{"dimVideoEventGid", (int)context.Type},
				{"secondsFromStart", (int) context.TimeFromStart.TotalSeconds},
				{"videoImpressionTimestamp", context.VideoShownTime.ToUnixTime()}
			};

			// A null or empty group id leaves the "groupId" key out.
			if (!string.IsNullOrEmpty(_groupId))
			{
				parameters.Add("groupId", _groupId);
			}

			_gameInstrumentationFacade.SendInstrumentClientEvent("blitz_video_impression", parameters);
		}

		/// <summary>
		/// Mutates this instance and returns it, so the group id applies to every later send.
		/// </summary>
		public IVideoPlayerInstrumentation WithGroupId(string instrumentationGroupId)
		{
			_groupId = instrumentationGroupId;
			return this;
		}
	}
}
