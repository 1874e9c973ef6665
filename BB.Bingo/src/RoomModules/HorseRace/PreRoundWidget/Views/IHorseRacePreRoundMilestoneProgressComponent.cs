/*
 * Pre-round milestone progress contract. User and bot progress are initialised against a maximum
 * value. The user's Bff mode has increase, decrease and static displays. It also covers the left
 * and right milestone types, bot icon visibility and the world position targeted by the flying
 * mask.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundMilestoneProgressComponent
    {
        /// <summary>
        /// Raised for the owner to handle a mode change request. The component declares no way to
        /// change the mode itself.
        /// </summary>
        event Action ChangeModeRequired;
        ControlNode UserIconNode { get; }
        void InitUserProgress(int value, int maxValue);
        void InitBotProgress(int value, int maxValue);
        void SetUserBffMode(int mode);
        void ShowUserBffModeIncreased();
        void ShowUserBffModeDecreased();
        void SetUserBffModeStatic();
        void SetBotProgress(int value);
        void SetLeftMilestone(Common.Models.HorseRaceMilestoneType type);
        void SetRightMilestone(Common.Models.HorseRaceMilestoneType type);
        void HideBotIcon();
        void ShowBotIcon();
        Vector2D CalculateFlyMaskTargetWorldPosition();
    }
}
