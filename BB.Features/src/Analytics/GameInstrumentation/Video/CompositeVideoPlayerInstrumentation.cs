/*
 * Fans each call out to every wrapped instrumentation in collection order. With an empty
 * collection, both methods do nothing.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
	internal class CompositeVideoPlayerInstrumentation: IVideoPlayerInstrumentation
	{
		private readonly IReadOnlyCollection<IVideoPlayerInstrumentation> _instrumentations;

		public CompositeVideoPlayerInstrumentation(IReadOnlyCollection<IVideoPlayerInstrumentation> instrumentations)
		{
			_instrumentations = instrumentations;
		}

		public void SendInstrumentation(VideoPlayerInstrumentationContext context)
		{
			_instrumentations.ForEach(instrumentation => instrumentation.SendInstrumentation(context));
		}

		public IVideoPlayerInstrumentation WithGroupId(string instrumentationGroupId)
		{
			_instrumentations.ForEach(instrumentation => instrumentation.WithGroupId(instrumentationGroupId));
			// Returns the composite rather than the children's return values, so chaining keeps
			// the fan-out.
			return this;
		}
	}
}
