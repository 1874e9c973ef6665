/*
 * Keeps milestone, quest item and quest character views on one progress node and tracks them so
 * they can be found or removed later. Milestones and quest items are keyed by position, while
 * quest characters sit in an unkeyed list and are removed all together.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailItemProgressComponent : IStoryTrailItemProgressComponent
    {
        private readonly ContainerNode _progressNode;
        
        private readonly IDictionary<int, IStoryTrailMilestoneView> _milestones = new Dictionary<int, IStoryTrailMilestoneView>();
        private readonly IDictionary<int, IContentView> _questItems = new Dictionary<int, IContentView>();
        private readonly IList<IContentView> _questCharacters = new List<IContentView>();

        public StoryTrailItemProgressComponent(ContainerNode progressNode)
        {
            _progressNode = progressNode;
        }

        public void AddMilestone(IStoryTrailRoadProgressView view, int position)
        {
            _progressNode.AddChild(view);
            // Stores the view's Milestone, not the added view itself; Dictionary.Add throws if the
            // position is already used.
            _milestones.Add(position, view.Milestone);
        }

        public IStoryTrailMilestoneView GetMilestone(int position)
        {
            // Throws KeyNotFoundException for a position with no milestone.
            return _milestones[position];
        }
        
        public void AddQuestItem(IContentView view, int position)
        {
            _progressNode.AddChild(view);
            _questItems.Add(position, view);
        }

        public void RemoveQuestItem(int position)
        {
            // An unknown position is ignored; a found view is detached from the node and dropped
            // from the map.
            if (_questItems.TryGetValue(position, out var view))
            {
                view.RemoveFromParent();
                _questItems.Remove(position);
            }
        }

        public void AddQuestCharacter(IContentView view)
        {
            _progressNode.AddChild(view);
            _questCharacters.Add(view);
        }

        public void RemoveQuestCharacters()
        {
            // Detaches each character before clearing the list, so none stays on the node.
            _questCharacters.ForEach(c => c.RemoveFromParent());
            _questCharacters.Clear();
        }
    }
}
