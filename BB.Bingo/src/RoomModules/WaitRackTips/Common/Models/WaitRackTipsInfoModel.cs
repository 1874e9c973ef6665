/*
 * Holds the module settings read from the server: tip names, the carousel auto-swap interval in
 * milliseconds, the skin name, and the seconds before a round when the tips turn off.
 */
namespace BB.Bingo.RoomModules.WaitRackTips.Common.Models
{
    internal class WaitRackTipsInfoModel
    {
		public readonly int AutoSwapIntervalMs;
		public readonly string[] Tips;
		public readonly string SkinName;
		public readonly int SecondsBeforeRoundToDisable;
		
		public WaitRackTipsInfoModel(int autoSwapIntervalMs, string[] tips, string skinName, int secondsBeforeRoundToDisable)
		{
			AutoSwapIntervalMs = autoSwapIntervalMs;
			Tips = tips;
			SkinName = skinName;
			SecondsBeforeRoundToDisable = secondsBeforeRoundToDisable;
		}
	}
}
