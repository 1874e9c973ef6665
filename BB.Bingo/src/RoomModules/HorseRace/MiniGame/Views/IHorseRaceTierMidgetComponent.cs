/*
 * Midget tier contract. Numbered milestones are placed by percentage and can each be set to win.
 * Bot and user progress are each initialised against a maximum value and then set statically as a
 * float.
 */
namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceTierMidgetComponent
    {
        void AddMilestoneView(int milestoneNumber, float positionPercent, IHorseRaceMidgetMilestoneView milestoneView);
        void SetMilestoneWinState(int milestoneNumber);
        void InitBotProgress(int value, int maxValue);
        void SetBotProgressStatic(float value);
        void InitUserProgress(int value, int maxValue);
        void SetUserProgressStatic(float value);
    }
}
