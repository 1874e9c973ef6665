/*
 * Switches the panel logo between branding and regular states on the "logo_states" holder and
 * keeps the current one in _isBrandingShown. The instant methods always set their state, while the
 * animated ones run only when the state actually changes.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelLogoComponent : IChefBannersPanelLogoComponent
    {
        private readonly IControlComponentHolder _logoStates;
        private bool _isBrandingShown;
        
        public ChefBannersPanelLogoComponent(ContainerNode rootNode)
        {
            _logoStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("logo_states");
        }

        public void ShowBrandingLogo()
        {
            _logoStates.ToState("branding");
            _isBrandingShown = true;
        }

        public void ShowRegularLogo()
        {
            _logoStates.ToState("main");
            _isBrandingShown = false;
        }

        public void ShowBrandingLogoWithAnimation()
        {
            // For example, after ShowBrandingLogo this call does nothing, so the "to_branding"
            // transition is never played from a logo that already shows branding.
            if (!_isBrandingShown)
            {
                _logoStates.ToState("to_branding");
                _isBrandingShown = true;
            }
        }

        public void ShowRegularLogoWithAnimation()
        {
            if (_isBrandingShown)
            {
                _logoStates.ToState("to_main");
                _isBrandingShown = false;
            }
        }
    }
}
