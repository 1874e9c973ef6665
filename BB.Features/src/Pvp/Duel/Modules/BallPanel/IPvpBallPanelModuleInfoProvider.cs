/*
 * Module info for the ball panel. It adds settable panel data, round duration and UI config to the
 * shared module info provider contract.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    using System;

    using BB.Features.Pvp.Core.Modules;

    internal interface IPvpBallPanelModuleInfoProvider : IPvpModuleInfoProvider
    {
        PvpBallPanelInfoModel BallPanel { get; set; }

        TimeSpan RoundDuration { get; set; }

        PvpBallPanelUiConfig Config { get; set; }
    }
}
