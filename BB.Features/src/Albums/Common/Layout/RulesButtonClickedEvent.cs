/*
 * Marker event whose one instance is Default; no other can be constructed.
 */
using BB.Controllers;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	public class RulesButtonClickedEvent : IEvent
	{
		public static readonly RulesButtonClickedEvent Default = new RulesButtonClickedEvent();

		private RulesButtonClickedEvent()
		{
		}
	}
}
