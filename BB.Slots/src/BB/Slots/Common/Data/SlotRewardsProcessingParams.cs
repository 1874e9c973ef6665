/*
 * Defines named presets, each holding three arrays of reward conditions that pair a RewardEvent
 * with a RewardType: pairs to handle, pairs to skip, and pairs sent to the win meter. Each preset
 * is a static readonly instance built once, so every caller that picks a preset reads the same
 * arrays, and changing a field or an element changes it for all of them. No preset here lists the
 * same pair in two of its arrays. The class holds only data and has no logic.
 */
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.Slots.Common.Data
{
	public class SlotRewardsProcessingParams
	{
		/// <summary>
		/// Every preset assigns all three arrays and uses Array&lt;SlotRewardCondition&gt;.Empty
		/// where it has no entries, instead of leaving the field null.
		/// </summary>
		public SlotRewardCondition[] HandleTypes;

		/// <summary>
		/// In Spin and JackpotsV2 this holds nine pairs, and SpinCollectionWin moves those same
		/// nine pairs to its handle list.
		/// </summary>
		public SlotRewardCondition[] SkipTypes;

		/// <summary>
		/// Every non-empty win-meter list here holds Collectables conditions; AfterMiniGameSilent
		/// is the only one that also lists OverlayReels and Coins pairs.
		/// </summary>
		public SlotRewardCondition[] WinMeterTypes;

		/// <summary>
		/// Handles nothing directly: it skips nine win, free-spin and collection pairs and sends
		/// only SpinWin collectables to the win meter. The explicit sizes [9] and [1] must match
		/// the initializer counts or the code does not compile, so adding a pair means raising the
		/// size as well.
		/// </summary>
		public static readonly SlotRewardsProcessingParams Spin = new SlotRewardsProcessingParams
		{
			HandleTypes = Array<SlotRewardCondition>.Empty,
			SkipTypes = new SlotRewardCondition[9]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			WinMeterTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables)
			}
		};

		/// <summary>
		/// Same handle and skip lists as Spin; only the win-meter entry differs, keying
		/// collectables on JackpotsWin instead of SpinWin.
		/// </summary>
		public static readonly SlotRewardsProcessingParams JackpotsV2 = new SlotRewardsProcessingParams
		{
			HandleTypes = Array<SlotRewardCondition>.Empty,
			SkipTypes = new SlotRewardCondition[9]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			WinMeterTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.JackpotsWin, RewardType.Collectables)
			}
		};

		/// <summary>
		/// Mirror of Spin: Spin's nine skipped pairs are handled here, and Spin's single win-meter
		/// pair (SpinWin, Collectables) is skipped, leaving the win meter empty.
		/// </summary>
		public static readonly SlotRewardsProcessingParams SpinCollectionWin = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[9]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			SkipTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables)
			},
			WinMeterTypes = Array<SlotRewardCondition>.Empty
		};

		/// <summary>
		/// All three arrays are empty, so this preset names no condition at all.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterBigWheels = new SlotRewardsProcessingParams
		{
			HandleTypes = Array<SlotRewardCondition>.Empty,
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = Array<SlotRewardCondition>.Empty
		};

		/// <summary>
		/// The eleven handled pairs are Spin's nine skipped pairs minus the two SpinWin ones, plus
		/// OverlayReels and Coins under both BeforeScatterIntro and BeforeScatterOutro (9 - 2 + 4 =
		/// 11). Unlike AfterScatter, nothing goes to the win meter.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterScatterSilent = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[11]
			{
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = Array<SlotRewardCondition>.Empty
		};

		/// <summary>
		/// Same eleven handled pairs as AfterScatterSilent, plus three Collectables win-meter pairs
		/// for SpinWin, BeforeScatterIntro and BeforeScatterOutro. AfterMiniGame and AfterPickGame
		/// repeat these three pairs, each in its own array.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterScatter = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[11]
			{
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[3]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Collectables)
			}
		};

		/// <summary>
		/// Handles only NewTopPay on BeforeScatterIntro. Its seven win-meter pairs include the
		/// OverlayReels and Coins pairs that AfterScatter handles, plus BeforeScatterOutro
		/// collectables. They leave out the SpinWin and BeforeScatterIntro collectables that
		/// AfterMiniGame uses.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterMiniGameSilent = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.NewTopPay)
			},
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[7]
			{
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins)
			}
		};

		/// <summary>
		/// Shares the NewTopPay handle entry with AfterMiniGameSilent but limits the win meter to
		/// the three Collectables pairs.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterMiniGame = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.NewTopPay)
			},
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[3]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Collectables)
			}
		};

		/// <summary>
		/// Spin's nine pairs again, with SpinWin replaced by BonusWheelWin for OverlayReels and
		/// Coins, and handled rather than skipped. Collectables from both BonusWheelWin and SpinWin
		/// go to the win meter.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterWheelBonus = new SlotRewardsProcessingParams
		{
			HandleTypes = new SlotRewardCondition[9]
			{
				new SlotRewardCondition(RewardEvent.BonusWheelWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BonusWheelWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.OverlayReels),
				new SlotRewardCondition(RewardEvent.BaseSpinWin, RewardType.Coins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.FreeSpins),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.WheelSpin),
				new SlotRewardCondition(RewardEvent.FreeSpinWin, RewardType.Collectables2),
				new SlotRewardCondition(RewardEvent.CollectionCompleted, RewardType.CollectionCards)
			},
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[2]
			{
				new SlotRewardCondition(RewardEvent.BonusWheelWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables)
			}
		};

		/// <summary>
		/// Nothing is handled or skipped; only the three Collectables pairs reach the win meter.
		/// </summary>
		public static readonly SlotRewardsProcessingParams AfterPickGame = new SlotRewardsProcessingParams
		{
			HandleTypes = Array<SlotRewardCondition>.Empty,
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[3]
			{
				new SlotRewardCondition(RewardEvent.SpinWin, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterIntro, RewardType.Collectables),
				new SlotRewardCondition(RewardEvent.BeforeScatterOutro, RewardType.Collectables)
			}
		};

		/// <summary>
		/// A single condition: collectables from PurchaseBonusWin go to the win meter.
		/// </summary>
		public static readonly SlotRewardsProcessingParams BlitzyTreasure = new SlotRewardsProcessingParams
		{
			HandleTypes = Array<SlotRewardCondition>.Empty,
			SkipTypes = Array<SlotRewardCondition>.Empty,
			WinMeterTypes = new SlotRewardCondition[1]
			{
				new SlotRewardCondition(RewardEvent.PurchaseBonusWin, RewardType.Collectables)
			}
		};
	}
}
