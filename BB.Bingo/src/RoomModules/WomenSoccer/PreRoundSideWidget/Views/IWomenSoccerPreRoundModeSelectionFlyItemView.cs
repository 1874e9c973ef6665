/*
 * Flying mode-selection item view built on the mod fly-animation contract: it shows a mode by
 * index, reports its fly duration in milliseconds, and raises an event asking for a mode change.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;

internal interface IWomenSoccerPreRoundModeSelectionFlyItemView : IModFlyAnimView, IContentView, IDisposableOwner
{
    event Action ChangeModeRequired;
    float FlyItemDurationMs { get; }
    
    void SetMode(int modeIndex);
}
