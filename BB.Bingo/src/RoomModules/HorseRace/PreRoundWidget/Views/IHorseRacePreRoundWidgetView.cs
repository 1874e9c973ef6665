/*
 * Pre-round widget contract: a collapsible content view and disposable owner. It groups milestone
 * progress, tooltips, the minimized and maximized timer components and a maximized bot
 * participant. It raises a plain click event and a tier-reward click carrying an int.
 */
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundWidgetView: IContentView, IDisposableOwner, ICollapsibleView
    {
        event Action Clicked;
        event Action<int> TierRewardComponentClicked;
        IHorseRacePreRoundMilestoneProgressComponent MilestoneProgressComponent { get; }
        IHorseRacePreRoundTooltipsComponent TooltipsComponent { get; }
        IHorseRacePreRoundMinimizedTimerComponent MinimizedTimerComponent { get; }
        IHorseRacePreRoundMaximizedTimerComponent MaximizedTimerComponent { get; }
        IHorseRaceParticipantComponent MaximizedBotParticipantComponent { get; }
        /// <summary>
        /// The offset takes both a position vector and a screen offset ratio.
        /// </summary>
        void SetContentOffset(Vector2D offsetPosition, float screenOffsetRatio);
        /// <summary>
        /// Sets the Bff mode of the maximized content.
        /// </summary>
        void SetMaximizedContentBffMode(int modeIndex);
        /// <summary>
        /// Only disabling is declared; no member re-enables the maximize button.
        /// </summary>
        void DisableMaximizeButton();
        /// <summary>
        /// The maximized content is supplied from outside as a pre-round tier view.
        /// </summary>
        void SetMaximizedContent(IHorseRacePreRoundTierView view);
        /// <summary>
        /// Looks up the reward component by tier number, the same int type the tier click event
        /// carries.
        /// </summary>
        IHorseRacePreRoundTierRewardComponent GetTierRewardComponent(int tier);
    }
}
