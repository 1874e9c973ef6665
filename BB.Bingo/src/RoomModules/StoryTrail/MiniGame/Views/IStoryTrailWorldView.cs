/*
 * Contract for the mini game world view. It is initialized from the config and the world model. It
 * then hosts the character, quest characters, quest items and milestones. These are placed on
 * roads by road id, with a position for items and milestones, or on crossroads by crossroad id.
 * Removal and lookup use the same ids, and the view reports the finish point position.
 */
using BB.Assets;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailWorldView : IContentView, IDisposableOwner
    {
        IStoryTrailCharacterView Character { get; }
        IRewardsComponent GrandRewardsComponent { get; }

        void Initialize(StoryTrailConfig config, StoryTrailWorldModel worldModel);

        void AddCharacter(IStoryTrailCharacterView view, int roadId);

        void DisplaceCharacter(StoryTrailRoadModel road);

        void SubstituteCharacter(IStoryTrailCharacterView grandWinCharacterView);

        void AddRoadQuestCharacter(IContentView view, int roadId);

        void AddCrossroadQuestCharacter(IContentView view, int crossroadId);

        void RemoveQuestCharacters();

        void AddRoadQuestItem(IContentView view, int roadId, int position);

        void RemoveRoadQuestItem(int roadId, int position);

        void AddCrossroadQuestItem(IContentView view, int crossroadId);

        void RemoveCrossroadQuestItem(int crossroadId);

        /// <summary>
        /// A road milestone is added as a road progress view but looked up through GetRoadMilestone
        /// as a milestone view.
        /// </summary>
        void AddRoadMilestone(IStoryTrailRoadProgressView view, int roadId, int position);

        IStoryTrailMilestoneView GetRoadMilestone(int roadId, int position);

        void AddCrossroadMilestone(IStoryTrailMilestoneView view, int crossroadId, int type);

        IStoryTrailMilestoneView GetCrossroadMilestone(int crossroadId);

        Vector2D GetFinishPointPosition();
    }
}
