/*
 * Holds the read-only models that describe big-win state: the room-level info, the settings for
 * each mode, and the flags for each bundle. It also holds a default config built from the default
 * round-summary and wheel configs. Derived properties are computed on every read from the stored
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Models;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Models;

namespace BB.Bingo.RoomModules.BigWin.Common.Models
{
    /// <summary>
    /// Describes one bundle entry: whether big win is enabled for it, its win type and its index.
    /// </summary>
    public class BigWinBundleModel
    {
        public readonly bool Enabled;
        public readonly BigWinType Type;
        public readonly int Index;

        public BigWinBundleModel(bool enabled, BigWinType type, int index)
        {
            Enabled = enabled;
            Type = type;
            Index = index;
        }
    }
    internal class BigWinConfig
    {
        public BigWinRoundSummaryConfig RoundSummaryConfig;
        public JackpotWheelConfig JackpotWheelConfig;
        
        /// <summary>
        /// Built from the Default instance of each sub-config.
        /// </summary>
        public static readonly BigWinConfig Default = new BigWinConfig
        {
            RoundSummaryConfig = BigWinRoundSummaryConfig.Default,
            JackpotWheelConfig = JackpotWheelConfig.Default,
        };
    }
    internal class BigWinInfoModel
    {
        public readonly bool IsWon;
        public readonly BigWinType Type;
        public readonly JackpotWheelModel WheelData;

        public readonly IReadOnlyList<BigWinModeModel> Modes;
        
        /// <summary>
        /// A won wheel is detected only by the presence of WheelData, regardless of IsWon.
        /// </summary>
        public bool IsJackpotWheelWon => WheelData != null;
        /// <summary>
        /// True for a win without wheel data, e.g. IsWon true and WheelData null; false whenever
        /// WheelData is set.
        /// </summary>
        public bool IsNonJackpotWin => IsWon && !IsJackpotWheelWon;
        
        public BigWinInfoModel(
            bool isWon, 
            BigWinType type, 
            JackpotWheelModel wheelData,
            IReadOnlyList<BigWinModeModel> modes)
        {
            IsWon = isWon;
            Type = type;
            WheelData = wheelData;
            Modes = modes;
        }
    }
    
    internal class BigWinModeModel
    {
        public readonly int ModeId;
        public readonly IReadOnlyList<BigWinBundleModel> BundleBigWins;
        public readonly int ScreenRewardAmount;
        /// <summary>
        /// Needs both a positive ScreenRewardAmount and at least one enabled bundle, e.g. an amount
        /// of 10 with every bundle disabled gives false. An empty bundle list also gives false.
        /// </summary>
        public bool IsBigWinActive => ScreenRewardAmount > 0 && BundleBigWins.Any(b => b.Enabled);


        public BigWinModeModel(
            int modeId,
            IReadOnlyList<BigWinBundleModel> bundleBigWins,
            int screenRewardAmount)
        {
            ModeId = modeId;
            BundleBigWins = bundleBigWins;
            ScreenRewardAmount = screenRewardAmount;
        }
    }
}
