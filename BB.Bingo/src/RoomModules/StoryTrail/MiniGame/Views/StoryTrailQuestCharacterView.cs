/*
 * Wraps a layout root as the quest character view, with no behaviour beyond the base UiControl.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailQuestCharacterView : UiControl, IStoryTrailQuestCharacterView
    {
        public StoryTrailQuestCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
        }
    }
}
