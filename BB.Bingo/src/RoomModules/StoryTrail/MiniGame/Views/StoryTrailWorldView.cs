/*
 * Map view for the story trail. It binds roads and crossroads from config to scene nodes and
 * places the character, quest characters, quest items and milestones on them by id. Initialize
 * must run before any road or crossroad method, because those methods index the dictionaries it
 * builds. The character is moved between per-road placeholders and can be swapped for a final
 * character.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailWorldView : UiControl, IStoryTrailWorldView
    {
        private readonly AbstractNode _finishPointNode;
        /// <summary>
        /// Keyed by crossroad id; null until InitializeCrossroads runs.
        /// </summary>
        private IReadOnlyDictionary<int, IStoryTrailCrossroadComponent> _crossroads;
        /// <summary>
        /// Keyed by road id; null until InitializeRoads runs.
        /// </summary>
        private IReadOnlyDictionary<int, IStoryTrailItemProgressComponent> _itemProgresses;

        public StoryTrailWorldView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _finishPointNode = rootNode.FindByIdAndVerify<AbstractNode>("finish_focal_point");
            GrandRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IStoryTrailCharacterView Character { get; private set; }
        public IRewardsComponent GrandRewardsComponent { get; }

        public void Initialize(StoryTrailConfig config, StoryTrailWorldModel worldModel)
        {
            // Roads are set up before crossroads; each sets its own dictionary.
            InitializeRoads(config.Roads, worldModel);
            InitializeCrossroads(config.Crossroads);
        }

        public void AddCharacter(IStoryTrailCharacterView view, int roadId)
        {
            // The placeholder id is built from the road id, e.g. roadId 2 looks up
            // "character_progress_ph_2".
            var characterPlaceholder = _rootNode
                .FindByIdAndVerify<ContainerNode>($"character_progress_ph_{roadId}");

           characterPlaceholder.AddChild(view);
           Character = view;
        }

        public void DisplaceCharacter(StoryTrailRoadModel road)
        {
            // Does nothing when no character has been added yet.
            if (Character != null)
            {
                Character.RemoveFromParentSafe();
                // Progress is reset to 0 of the new road's length before the view is re-added
                // under that road's placeholder.
                Character.SetProgress(0, road.Length);
                AddCharacter(Character, road.Id);
            }
        }

        public void SubstituteCharacter(IStoryTrailCharacterView grandWinCharacterView)
        {
            // Removes the old character with ComponentRemoveMode.View, then places the new view in
            // the "final" placeholder. Character is replaced even when there was none before.
            Character?.RemoveFromParentSafe(ComponentRemoveMode.View);
            _rootNode
                .FindByIdAndVerify<ContainerNode>("character_progress_ph_final")
                .AddChild(grandWinCharacterView);
            Character = grandWinCharacterView;
        }

        public void AddCrossroadQuestCharacter(IContentView view, int crossroadId)
        {
            // Indexing with an id missing from the config throws KeyNotFoundException; the road
            // and crossroad methods below index the same way.
            _crossroads[crossroadId].AddQuestCharacter(view);
        }

        public void RemoveQuestCharacters()
        {
            _crossroads.ForEach(c => c.Value.RemoveQuestCharacter());
            _itemProgresses.ForEach(p => p.Value.RemoveQuestCharacters());
        }

        public void AddRoadQuestCharacter(IContentView view, int roadId)
        {
            _itemProgresses[roadId].AddQuestCharacter(view);
        }

        public void AddRoadQuestItem(IContentView view, int roadId, int position)
        {
            _itemProgresses[roadId].AddQuestItem(view, position);
        }

        public void RemoveRoadQuestItem(int roadId, int position)
        {
            _itemProgresses[roadId].RemoveQuestItem(position);
        }

        public void AddCrossroadQuestItem(IContentView view, int crossroadId)
        {
            _crossroads[crossroadId].AddQuestItem(view);
        }

        public void RemoveCrossroadQuestItem(int crossroadId)
        {
            _crossroads[crossroadId].RemoveQuestItem();
        }

        public void AddRoadMilestone(IStoryTrailRoadProgressView view, int roadId, int position) =>
            _itemProgresses[roadId].AddMilestone(view, position);

        public IStoryTrailMilestoneView GetRoadMilestone(int roadId, int position) =>
            _itemProgresses[roadId].GetMilestone(position);

        public void AddCrossroadMilestone(IStoryTrailMilestoneView view, int crossroadId, int type) =>
            _crossroads[crossroadId].SetMilestone(view, type);

        public IStoryTrailMilestoneView GetCrossroadMilestone(int crossroadId) =>
            _crossroads[crossroadId].Milestone;

        public Vector2D GetFinishPointPosition()
        {
            // The node position is local to its parent, so it is converted through the parent to
            // world space.
            var finishPointPosition = _finishPointNode.TransformModel.Position;
            return _finishPointNode.Parent.CalculateLocalToWorld(finishPointPosition);
        }

        private void InitializeRoads(
            StoryTrailRoadConfig[] configuredRoads,
            StoryTrailWorldModel worldModel)
        {
            var itemProgresses = new Dictionary<int, IStoryTrailItemProgressComponent>();
            
            foreach (var road in configuredRoads)
            {
                // The configured road name doubles as the node id of the road's state holder; the
                // difficulty picks a state such as "difficulty_2".
                var roadScenario = _rootNode.FindByIdAndVerify<IControlComponentHolder>(road.Name);
                // The road must exist in the world model under the same id as in config.
                var difficulty = worldModel.GetRoadById(road.Id).Difficulty;
                roadScenario.ToState($"difficulty_{difficulty}");
                var itemProgress = new StoryTrailItemProgressComponent(
                    _rootNode.FindByIdAndVerify<ContainerNode>(road.Name.Replace("road_", "item_progress_ph_")));
                // Dictionary.Add throws if two configured roads share an id.
                itemProgresses.Add(road.Id, itemProgress);
            }

            _itemProgresses = itemProgresses;
        }

        private void InitializeCrossroads(IReadOnlyDictionary<string, int> configuredCrossroads)
        {
            var crossroads = new Dictionary<int, IStoryTrailCrossroadComponent>();
            
            // Each config entry maps a node id (key) to a crossroad id (value); the dictionary is
            // keyed by the crossroad id, and a repeated id throws on Add.
            foreach (var crossroad in configuredCrossroads)
            {
                crossroads.Add(
                    crossroad.Value, 
                    new StoryTrailCrossroadComponent(
                       _rootNode.FindByIdAndVerify<ContainerNode>(crossroad.Key)));
            }

            _crossroads = crossroads;
        }
    }
}
