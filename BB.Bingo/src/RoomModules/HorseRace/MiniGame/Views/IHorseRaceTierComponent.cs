/*
 * Tier component contract: finish and behind-finish positions and the width of the puddles
 * container. Milestones and puddles are placed at percentage positions. Numbered milestones can
 * later be switched to the win state.
 */
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceTierComponent
    {
        Vector2D FinishPosition { get; }
        Vector2D BehindFinishZonePosition { get; }
        float PuddlesContainerWidth { get; }
        void AddMilestoneView(int milestoneNumber, float positionPercent, IHorseRaceMilestoneView raceMilestoneView);
        void SetMilestoneWinState(int milestoneNumber);
        void AddPuddleView(IHorseRacePuddleView puddleView, float positionPercent);
    }
}
