/*
 * Indicator state holder. It is activated by mode id and takes per-mode updates carrying a time
 * and max value. It also takes resets with an active flag and gives a float value for a given
 * time.
 */
using System;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    interface IBigWinJackpotIndicatorInfoProvider
    {
        bool IsActive { get; }
        void Activate(int modId);
        void Deactivate();
        void UpdateModeData(int modeId, BigWinJackpotIndicatorModeModel modeModel, DateTime time, int maxValue);
        float GetValue(DateTime time);
        void ResetModeData(int modeId, BigWinJackpotIndicatorModeModel modeModel, bool isActive);
    }
}
