/*
 * Mod fly view for the user participant mask. It exposes the fly duration in milliseconds as a
 * float and a mode setter.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundUserParticipantMaskFlyItemView : IModFlyAnimView
    {
        float FlyItemDurationMs { get; }
        void SetMode(int modeIndex);
    }
}
