/*
 * A flying item view for the round that reuses the mod fly animation view and raises ReadyToAppear
 * when it may appear.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;

using ContentSystem.Scenes;

using System;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal interface IPlainTrailRoundFlyItemView : IModFlyAnimView, IContentView, IDisposableOwner
    {
        event Action ReadyToAppear;
    }
}
