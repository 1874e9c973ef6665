/*
 * Scene view loaded from the wild daub "square" resource and used as the fade template that
 * WildDaubGridCover draws over cells.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp.View
{
    [SceneResource("builtin/bingo/bingo_modules/power_ups/wild_daub", "square.object")]
    internal class FadeTemplateView : UiControl, IFadeTemplateView {
        public FadeTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// The content manager's tag as a string; WildDaubGridCover passes it with every render
        /// info that draws this template.
        /// </summary>
        public string ResourceTag => ContentManager.Tag.ToString();
    }
}
