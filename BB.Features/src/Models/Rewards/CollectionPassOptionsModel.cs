/*
 * Immutable collection pass option holding an id, a UTC end time and a duration, copied from the
 * constructor arguments.
 */
using System;

namespace BB.Features.Models.Rewards
{
	public class CollectionPassOptionsModel
	{
		public readonly string Id;
		public readonly DateTime EndTimeUtc;
		public readonly TimeSpan Duration;
		
		public CollectionPassOptionsModel(string id, DateTime endTimeUtc, TimeSpan duration)
		{
			Id = id;
			EndTimeUtc = endTimeUtc;
			Duration = duration;
		}
	}
}
