/*
 * Small tier contract: registers milestone views by number at a percent position, marks a
 * milestone won, and initializes or sets progress.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingTierMidgetComponent
    {
        void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingMidgetMilestoneView milestoneView);
        void SetMilestoneWinState(int milestoneNumber);
        void InitProgress(int value, int maxValue);
        void SetProgressStatic(float value);
    }
}
