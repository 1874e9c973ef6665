/*
 * Declares a crossroad holder with single slots for a quest character and a quest item, each added
 * and removed, plus a milestone that is set together with an int type.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailCrossroadComponent
    {
        IStoryTrailMilestoneView Milestone { get; }
        
        void AddQuestCharacter(IContentView view);
        void RemoveQuestCharacter();
        
        void AddQuestItem(IContentView view);
        void RemoveQuestItem();
        
        void SetMilestone(IStoryTrailMilestoneView view, int type);
    }
}
