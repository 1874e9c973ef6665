/*
 * Drives the special dish banner's "check_ready" state holder, switching it to the first-time,
 * ready-animation or hidden state on request.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class ChefSpecialDishBannerCheckReadyComponent : IChefSpecialDishBannerCheckReadyComponent
    {
        private readonly IControlComponentHolder _checkReadyHolder;

        public ChefSpecialDishBannerCheckReadyComponent(ContainerNode rootNode)
        {
            // The holder is looked up once with verification, so every later call only switches
            // its state.
            _checkReadyHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("check_ready");
        }

        public void ShowMakeFirstTime()
        {
            _checkReadyHolder.ToState("make_first_time");

        }

        public void ShowReadyToBeCooked()
        {
            _checkReadyHolder.ToState("ready_anim");
        }

        public void Hide()
        {
            _checkReadyHolder.ToState("hide");
        }
    }
}
