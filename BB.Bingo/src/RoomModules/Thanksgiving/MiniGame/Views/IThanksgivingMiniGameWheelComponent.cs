/*
 * Wheel component contract. It exposes the button with timer, the sector components, and settable
 * sector indicators and flying corns views. It raises SetWinSectorRequired and handles showing,
 * angle setting, hiding and the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameWheelComponent
    {
        event Action SetWinSectorRequired;

        IThanksgivingMiniGameWheelButtonWithTimerComponent ButtonWithTimerComponent { get; }
        IReadOnlyList<IThanksgivingMiniGameWheelSectorComponent> Sectors { get; }
        IReadOnlyList<IThanksgivingWheelSectorIndicatorView> SectorIndicators { get; set; }
        IThanksgivingMiniGameWheelFlyingCornsView FlyingCornsView { get; set; }

        void ShowWheel();
        void SetWheelAngle(float degrees);
        /// <summary>
        /// The rotation is selected by a rotation option number and can be cancelled.
        /// </summary>
        Task StartRotationAsync(int rotationOptionNumber, CancellationToken token);
        Task HideWheelAsync();
        Task ShowTooltipAsync();
        Task HideTooltipAsync();
    }
}
