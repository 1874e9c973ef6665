/*
 * Maps album ids 1 to 4 to fixed string prefixes, and returns null for any other id.
 */
namespace BB.Features.Albums.Common
{
	internal class AlbumPrefixProvider
	{
		public static string GetPrefixById(int albumId)
		{
			switch (albumId)
			{
				case 1:
					return "pets";
				case 2:
					return "blitzmas";
				case 3:
					return "blitzys_tale";
				case 4:
					return "album4";
				default:
					return null;
			}
		}
	}
}
