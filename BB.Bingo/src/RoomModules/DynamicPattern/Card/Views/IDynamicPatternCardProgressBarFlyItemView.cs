/*
 * Fly item for the card progress bar, with a FlyingCompleted event and a flight duration in
 * milliseconds.
 */
using System;
using BB.Assets.Validation;
using BB.Bingo.Room.Common.Mods.ModViews;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal interface IDynamicPatternCardProgressBarFlyItemView : IModFlyAnimView
    {
        event Action FlyingCompleted;

        [ContentUsage(IsScriptable = true, Order = 10)]
        float FlyItemDurationMs { get; }
    }
}
