/*
 * Holds four read-only asset paths for the secret-key mini-game: the mini-game scene, its item
 * animations, the internal animation and the summary item animation. SecretKeyInfoProvider builds
 * all four from the mod name.
 */
namespace BB.Bingo.RoomModules.SecretKey.Common.Models
{
	internal class SecretKeyMiniGamePathsData
	{
		public SecretKeyMiniGamePathsData(string minigamePath, string minigameAnimationsPath, string internalViewPath, string summaryAnimPath)
		{
			this.MinigamePath = minigamePath;
			this.MinigameAnimationsPath = minigameAnimationsPath;
			this.InternalViewPath = internalViewPath;
			this.SummaryAnimPath = summaryAnimPath;
		}

		public readonly string MinigamePath;

		public readonly string MinigameAnimationsPath;

		public readonly string InternalViewPath;

		public readonly string SummaryAnimPath;
	}
}
