using BB.Controllers;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Published on FeaturedDockEventAggregator when gradual unlock reveals the special events tab.
	/// </summary>
	public class SpecialEventTabUnlockedEvent : IEvent
	{
	}
}
