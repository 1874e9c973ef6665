/*
 * Declares the path progress bar, set up from a minimum, current and maximum value and updated
 * through SetProgress. Milestone views are attached together with their models and collected by
 * index.
 */
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFirePathProgressBarComponent
    {
        void InitializeProgressBar(int minValue, float currentValue, int maxValue);

        void SetProgress(float progress);

        void AddMilestoneView(
            ICatchAndFireProgressBarMilestoneView view,
            CatchAndFireMilestoneModel model);

        void CollectMilestone(int index);
    }
}
