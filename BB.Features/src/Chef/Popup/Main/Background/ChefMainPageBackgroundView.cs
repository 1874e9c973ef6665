/*
 * Thin wrapper over two nodes of the main-page background. One is a state holder switched to
 * "back" for the animated effect or "static" otherwise; the other is a placeholder container that
 * receives the loaded background content.
 */
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal class ChefMainPageBackgroundView : IChefMainPageBackgroundView
    {
        private readonly IControlComponentHolder _backgroundNode;
        private readonly ContainerNode _mainBackgroundHolder;
        
        public ChefMainPageBackgroundView(ContainerNode rootNode)
        {
            _backgroundNode = rootNode.FindById<IControlComponentHolder>("bg");
            _mainBackgroundHolder = rootNode.FindByIdAndVerify<ContainerNode>("bg_ph");
        }

        public void GoToMain(AppearanceEffect effect)
        {
            // Any effect other than Animated, including Static, selects "static".
            _backgroundNode.ToState(effect == AppearanceEffect.Animated ? "back" : "static");
        }

        public void SetMainBackground(IContentView mainBackground)
        {
            // Each call adds another child. The controller calls this once, from OnInitialize.
            _mainBackgroundHolder.AddChild(mainBackground);
        }
    }
}
