/*
 * Layout numbers for the avatar frames grid: 2 rows by 4 columns, which gives 8 cells. It also
 * holds the id (0) and the name used for the None frame.
 */
namespace BB.Features.Passport.Popups.AvatarFrames
{
	public static class Constants
	{
		public const int Rows = 2;

		public const int Columns = 4;

		public const int NoneAvatarFrameId = 0;

		public const string NoneAvatarFrameName = "None";
	}
}
