using BB.Features.Models.Rewards;
using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.FtueRound.Models {
    /// <summary>
    /// Flags, so a cell can belong to several lines at once; General is zero.
    /// </summary>
    [Flags]
    public enum FtueCellType {
        General = 0,
        RightDiagonal = 1,
        /// <summary>
        /// LeftDiagonal is 2 and Corner is 4; combining them gives 6.
        /// </summary>
        LeftDiagonal = 1 << 1,
        Corner = 1 << 2,
        CentralRow = 1 << 3,
        CentralColumn = 1 << 4
    }

    /// <summary>
    /// Cell progression from untouched to part of a winning pattern.
    /// </summary>
    public enum FtueCellState {
        Default,
        ReadyForDaub,
        Daubed,
        InPattern,
        /// <summary>
        /// The state of a cell that nothing has touched yet.
        /// </summary>
        None = Default
    }

    public enum FtueCellModifiers {
        None,
        Coins,
        Chest,
        InstantWin,
        FlyingDaub,
        Coin = Coins
    }

    /// <summary>
    /// Collection item states from available through collected.
    /// </summary>
    public enum FtueCollectionItemState {
        Available,
        Won,
        CollectingStarted,
        Collected
    }
}
