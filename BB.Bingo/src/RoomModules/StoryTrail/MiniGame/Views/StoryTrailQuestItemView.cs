/*
 * Wraps a layout root as the quest item view, with no behaviour beyond the base UiControl.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailQuestItemView : UiControl, IStoryTrailQuestItemView
    {
        public StoryTrailQuestItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
        }
    }
}
