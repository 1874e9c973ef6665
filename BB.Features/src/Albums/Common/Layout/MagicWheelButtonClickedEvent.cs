/*
 * Marker event with a single shared instance, Default; the private constructor blocks any other
 * instance.
 */
using BB.Controllers;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	public class MagicWheelButtonClickedEvent : IEvent
	{
		public static readonly MagicWheelButtonClickedEvent Default = new MagicWheelButtonClickedEvent();
		private MagicWheelButtonClickedEvent()
		{
		}
	}
}
