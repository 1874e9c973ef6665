/*
 * Declares a progress component that places milestones and quest items at int positions and reads
 * milestones back by position. Quest characters are added one at a time but removed all together.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailItemProgressComponent
    {
        void AddMilestone(IStoryTrailRoadProgressView view, int position);
        
        IStoryTrailMilestoneView GetMilestone(int position);
        
        void AddQuestItem(IContentView view, int position);
        
        void RemoveQuestItem(int position);
        
        void AddQuestCharacter(IContentView view);
        
        void RemoveQuestCharacters();
    }
}
