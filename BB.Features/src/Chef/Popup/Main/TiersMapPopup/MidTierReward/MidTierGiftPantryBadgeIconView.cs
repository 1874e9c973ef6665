/*
 * Wraps the golden pantry badge icon. Its "icon_golden_pantry" holder shows the badge via
 * "icon_anim" and hides it via "empty". Both methods return the transition's task, which
 * FlyPantryPassBadgeAnimator awaits.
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
    internal class MidTierGiftPantryBadgeIconView : UiControl, IMidTierGiftPantryBadgeIconView
    {
        private readonly IControlComponentHolder _statesHolder;

        public MidTierGiftPantryBadgeIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _statesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_golden_pantry");
        }

        public Task ShowAsync() => _statesHolder.ToStateSafeAsync("icon_anim");
        public Task HideAsync() => _statesHolder.ToStateSafeAsync("empty");
    }
}
