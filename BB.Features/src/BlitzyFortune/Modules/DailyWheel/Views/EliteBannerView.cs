/*
 * Switches two state holders found by id under the root node: one moves the banner between "show"
 * and "hide", the other moves the overlay between "on" and "off".
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views
{
    internal class EliteBannerView : UiControl, IEliteBannerView
    {
        private readonly IControlComponentHolder _visibilityStates;

        private readonly IControlComponentHolder _overlayStates;

        public EliteBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both holders are looked up once in the constructor, so each later call only changes
            // state on an existing holder.
            _visibilityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("banner_states");
            _overlayStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("overlay_states");
        }

        public void ShowBanner()
        {
            _visibilityStates.ToState("show");
        }

        public void HideBanner()
        {
            _visibilityStates.ToState("hide");
        }

        public void ShowOverlay()
        {
            _overlayStates.ToState("on");
        }

        public void HideOverlay()
        {
            _overlayStates.ToState("off");
        }
    }
}
