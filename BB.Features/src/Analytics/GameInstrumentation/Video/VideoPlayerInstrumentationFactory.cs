/*
 * Chooses the instrumentation for a video in three steps. A matching exclusive factory wins
 * outright. Otherwise, if any additional factory matches, the result is a composite of all
 * matching additional instrumentations plus the default one. Otherwise only the default is used.
 * Both register methods return an IDisposable that removes the factory again. The lists have no
 * locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Execution;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
	internal class VideoPlayerInstrumentationFactory: IVideoPlayerInstrumentationFactory, IVideoPlayerInstrumentationRegister
	{
		private readonly Func<VideoType, ulong, IVideoPlayerInstrumentation> _defaultInstrumentationFactory;
		private readonly List<IVideoPlayerAdditionalInstrumentationFactory> _additionalInstrumentationFactories = new List<IVideoPlayerAdditionalInstrumentationFactory>();
		private readonly List<IVideoPlayerAdditionalInstrumentationFactory> _exclusiveInstrumentationFactories = new List<IVideoPlayerAdditionalInstrumentationFactory>();

		public VideoPlayerInstrumentationFactory(Func<VideoType, ulong, IVideoPlayerInstrumentation> defaultInstrumentationFactory)
		{
			_defaultInstrumentationFactory = defaultInstrumentationFactory;
		}

		public IVideoPlayerInstrumentation Create(VideoType videoType, ulong sourceId)
		{
			// Exclusive factories take priority over both additional factories and the default.
			if (TryCreateExclusiveInstrumentation(videoType, sourceId, out var instrumentation))
			{
				return instrumentation;
			}
			
			// Checked only when no exclusive factory produced an instrumentation.
			if (HasAppropriateAdditionalInstrumentation(videoType, sourceId))
			{
				return CreateCompositeInstrumentation(videoType, sourceId);
			}
			
			return _defaultInstrumentationFactory(videoType, sourceId);
		}

		/// <summary>
		/// The group id is applied to whatever Create returns, including every child of a
		/// composite.
		/// </summary>
		public IVideoPlayerInstrumentation CreateWithGroupId(VideoType videoType, ulong sourceId, string instrumentationGroupId)
		{
			return Create(videoType, sourceId)
				.WithGroupId(instrumentationGroupId);
		}
		
		public IDisposable RegisterExclusiveInstrumentation(IVideoPlayerAdditionalInstrumentationFactory instrumentationFactory)
		{
			_exclusiveInstrumentationFactories.Add(instrumentationFactory);
			// List.Remove drops only the first equal entry, so a factory registered twice needs
			// two disposals.
			return new Disposable(() => _exclusiveInstrumentationFactories.Remove(instrumentationFactory));
		}

		public IDisposable RegisterAdditionalInstrumentation(IVideoPlayerAdditionalInstrumentationFactory instrumentationFactory)
		{
			_additionalInstrumentationFactories.Add(instrumentationFactory);
			return new Disposable(() => _additionalInstrumentationFactories.Remove(instrumentationFactory));
		}

		private bool TryCreateExclusiveInstrumentation(VideoType videoType, ulong sourceId, out IVideoPlayerInstrumentation instrumentation)
		{
			// LastOrDefault picks the most recently registered factory that can create. If its
			// Create returns null, earlier exclusive factories are not tried and the flow falls
			// through to the additional check.
			instrumentation = _exclusiveInstrumentationFactories
				.LastOrDefault(factory => factory.CanCreate(videoType, sourceId))?.Create(videoType, sourceId);
			return instrumentation != null;
		}

		private bool HasAppropriateAdditionalInstrumentation(VideoType videoType, ulong sourceId)
		{
			return _additionalInstrumentationFactories.Any(factory => factory.CanCreate(videoType, sourceId));
		}

		private IVideoPlayerInstrumentation CreateCompositeInstrumentation(VideoType videoType, ulong sourceId)
		{
			// Matching additional instrumentations come first in registration order, and the
			// default one is appended last. Each send therefore reaches the default after the
			// additional ones.
			return new CompositeVideoPlayerInstrumentation(_additionalInstrumentationFactories
				.Where(factory => factory.CanCreate(videoType, sourceId))
				.Select(factory => factory.Create(videoType, sourceId))
				.Append(_defaultInstrumentationFactory(videoType, sourceId))
				.ToArray());
		}
	}
}
