/*
 * Contract for a road progress view that receives quest item, quest character and milestone child
 * views and exposes its own milestone.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailRoadProgressView : IContentView, IDisposableOwner
    {
        IStoryTrailMilestoneView Milestone { get; }

        void AddQuestItem(IContentView view);

        void AddQuestCharacter(IContentView view);

        void AddMilestone(IStoryTrailMilestoneView view);

        /// <summary>
        /// Progress and its maximum arrive as separate integers, so the view decides how to render
        /// the ratio.
        /// </summary>
        void SetProgress(int progress, int max);
    }
}
