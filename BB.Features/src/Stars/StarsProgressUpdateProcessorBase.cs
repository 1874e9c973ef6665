/*
 * Base for stars progress processors. Subclasses implement the give methods and report results
 * through the protected raise helpers, which invoke the public events.
 */
using System;

namespace BB.Features.Stars
{
	internal abstract class StarsProgressUpdateProcessorBase : IStarsProgressEventDispatcher, IStarsProgressEventProducer
	{
		/// <summary>
		/// Starts with an empty handler so raising with no subscribers does not throw a null
		/// reference exception.
		/// </summary>
		public event Action<int, long> StarsAdded = delegate(int i, long l) { };
		
		public event Action<int, int> ProgressAdded = delegate(int i, int i1) { };
		

		public abstract void GiveStars(int cityId, long amount);
		public abstract void GiveProgress(int cityId, int progress);
		
		protected void RaiseStarsAdded(int cityId, long amount)
		{
			StarsAdded(cityId, amount);
		}
		
		protected void RaiseProgressAdded(int cityId, int amount)
		{
			ProgressAdded(cityId, amount);
		}
	}
}
