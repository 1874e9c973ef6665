/*
 * Time counter model holding start and stop times, tick interval, descriptive text flag and
 * counter type. All of these are read-only fields set once in the constructor.
 */
using System;

namespace BB.Features.FeaturedSystem.Components.Model
{
	public class TimeCounterComponent : ComponentModel
	{
		public readonly DateTime Start;
		public readonly DateTime Stop;
		public readonly TimeSpan Rate;
		public readonly bool Descriptive;
		public readonly TimeCounterType TimeType;

		public TimeCounterComponent(DateTime start, DateTime stop, TimeSpan rate, bool descriptive, TimeCounterType type) :
			base(ComponentType.TimeCounter)
		{
			Start = start;
			Stop = stop;
			Rate = rate;
			Descriptive = descriptive;
			TimeType = type;
		}
	}
}
