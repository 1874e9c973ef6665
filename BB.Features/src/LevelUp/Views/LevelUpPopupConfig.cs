/*
 * Holds the popup's tuning values as public fields, which LevelUpPopup loads from its "config"
 * content, and maps a reward kind to its maximum count. Coins, Credits, Powerups and StatusPoints
 * each return their own field. Chests throws NotSupportedException, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using BB.Features.LevelUp.Models;

namespace BB.Features.LevelUp.Views
{
	public class LevelUpPopupConfig
	{
		public int maxCoinsCount;
		public int maxCreditsCount;
		public int maxPowerupsCount;
		public int maxStatusPointsCount;
		public int flyDelay;
		public int labelAnimationDuration;
		public int progressBarActionDuration;
		public int popupCloseDelay;
	}
	
	public static class LevelUpPopupConfigExtensions
	{
		public static int GetCount(this LevelUpPopupConfig config, LevelUpPopupReward reward)
		{
			switch (reward)
			{
				case LevelUpPopupReward.Coins: return config.maxCoinsCount;
				case LevelUpPopupReward.Credits: return config.maxCreditsCount;
				case LevelUpPopupReward.Powerups: return config.maxPowerupsCount;
				case LevelUpPopupReward.StatusPoints: return config.maxStatusPointsCount;
				case LevelUpPopupReward.Chests: throw new NotSupportedException();
				default: throw new ArgumentOutOfRangeException(nameof(reward), reward, null);
			}
		}
	}
}
