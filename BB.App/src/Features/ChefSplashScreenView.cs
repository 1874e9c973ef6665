/*
 * Concrete splash-screen view: a UiControl implementing IChefSplashScreenView that adds no
 * behaviour of its own and hands its root node and content manager to the base.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Features
{
    public class ChefSplashScreenView : BB.Assets.UiControl, IChefSplashScreenView
    {
        public ChefSplashScreenView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
