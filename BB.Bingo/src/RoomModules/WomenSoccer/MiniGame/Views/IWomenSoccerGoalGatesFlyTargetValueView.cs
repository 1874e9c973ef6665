/*
 * Fly animation view for a won target value. It exposes its fly duration in milliseconds and a
 * setter for the value.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerGoalGatesFlyTargetValueView : IModFlyAnimView, IContentView
    {
        float FlyItemDurationMs { get; }

        void SetValue(int value);
    }
}
