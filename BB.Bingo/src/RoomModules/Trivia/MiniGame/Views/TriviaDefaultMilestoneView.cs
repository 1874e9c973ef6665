/*
 * Binds the default milestone scene resource to a view that has no nodes of its own to look up; it
 * is a plain content view that the reward overload of the indicator can host.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "default_milestone.object")]
    public class TriviaDefaultMilestoneView : UiControl, ITriviaDefaultMilestoneView
    {
        public TriviaDefaultMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
