/*
 * Config entry that adds an album id and a tutorial-shown flag to the shared game config base.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Albums.Common
{
	public class AlbumConfig : GameConfigBase
	{
		public int album_id;
		public bool IsTutorialShown;
	}
}
