/*
 * Wraps the flying pantry pass icon. Its only behaviour is switching the "icon_pp" holder to "fly"
 * and returning that transition's task, which FlyPantryPassBadgeAnimator awaits alongside the move
 * action.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal class MidTierGiftPantryPassIconView : UiControl, IMidTierGiftPantryPassIconView
    {
        private readonly IControlComponentHolder _statesHolder;

        public MidTierGiftPantryPassIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _statesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_pp");
        }
        
        public Task StartFlyAnimationAsync() => _statesHolder.ToStateSafeAsync("fly");
    }
}
