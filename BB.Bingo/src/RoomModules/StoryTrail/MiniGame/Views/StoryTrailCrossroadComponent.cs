/*
 * Wraps a crossroad node and places quest character, quest item and milestone views into its named
 * placeholder children. Removal clears a placeholder's children entirely, and Milestone keeps the
 * last milestone that was set.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailCrossroadComponent : IStoryTrailCrossroadComponent
    {
        private readonly AbstractNode _crossroadNode;
        
        private readonly ContainerNode _questCharacterPlaceholder;
        private readonly ContainerNode _questItemPlaceholder;

        public IStoryTrailMilestoneView Milestone { get; private set; }

        public StoryTrailCrossroadComponent(AbstractNode crossroadNode)
        {
            _crossroadNode = crossroadNode;
            
            _questCharacterPlaceholder = crossroadNode.FindByIdAndVerify<ContainerNode>("quest_character_ph");
            _questItemPlaceholder = crossroadNode.FindByIdAndVerify<ContainerNode>("quest_item_ph");
        }

        public void AddQuestCharacter(IContentView view)
        {
            _questCharacterPlaceholder.AddChild(view);
        }
        
        public void RemoveQuestCharacter()
        {
            // Removes every child, not just one view, so all characters added to this placeholder
            // go at once.
            _questCharacterPlaceholder.RemoveAllChildren();
        }
        
        public void AddQuestItem(IContentView view)
        {
            _questItemPlaceholder.AddChild(view);
        }

        public void RemoveQuestItem()
        {
            _questItemPlaceholder.RemoveAllChildren();
        }

        public void SetMilestone(IStoryTrailMilestoneView view, int type)
        {
            // The placeholder id is built from the type, so type 2 looks up milestone_2_ph; each
            // call adds the view to that placeholder and replaces Milestone.
            var ph = _crossroadNode.FindByIdAndVerify<ContainerNode>($"milestone_{type}_ph");
            ph.AddChild(view);
            
            Milestone = view;
        }
    }
}
