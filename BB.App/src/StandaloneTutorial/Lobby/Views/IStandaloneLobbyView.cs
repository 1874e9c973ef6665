/*
 * Standalone lobby view that reports city clicks, claimed rewards and analytics event names,
 * exposes from and to nodes, and shows a tooltip.
 */
using System;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial.Lobby.Views
{
    interface IStandaloneLobbyView : IContentView
    {
        event Action CityClicked;

        event Action RewardsClaimed;

        event Action<string> AnalyticsEventPosted;

        ContainerNode FromNode { get; }

        ContainerNode ToNode { get; }

        void ShowImBlitzyTooltip();
    }
}
