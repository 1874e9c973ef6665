/*
 * Marker event exposed only as the shared Default instance.
 */
using BB.Controllers;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	public class RequestUpdateAlbumDataEvent : IEvent
	{
		public static readonly RequestUpdateAlbumDataEvent Default = new RequestUpdateAlbumDataEvent();
		private RequestUpdateAlbumDataEvent()
		{
		}
	}
}
