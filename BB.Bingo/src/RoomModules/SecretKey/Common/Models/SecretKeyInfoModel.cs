/*
 * Holds the secret-key module's settings, set once and read-only: ModName, TimeLimitS and the
 * hidden-mode flag. ModName later serves as the skin name and as the asset folder name.
 */
namespace BB.Bingo.RoomModules.SecretKey.Common.Models
{
	internal class SecretKeyInfoModel
	{
		public SecretKeyInfoModel(string modName, int timeLimitS, bool isHiddenMode)
		{
			this.ModName = modName;
			this.TimeLimitS = timeLimitS;
			this.IsHiddenMode = isHiddenMode;
		}

		public readonly string ModName;

		public readonly int TimeLimitS;

		public readonly bool IsHiddenMode;
	}
}
