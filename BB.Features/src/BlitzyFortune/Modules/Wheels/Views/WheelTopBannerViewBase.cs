/*
 * Base view for a banner shown above the wheel. Its visibility states come from a holder found by
 * a configurable id, "visibility_states" by default. ShowBanner and HideBanner jump to the
 * "static" and "hidden" states at once. The two action getters instead play the "show" and "hide"
 * transitions, so they can be composed into animations.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views
{
    internal abstract class WheelTopBannerViewBase : ContentView
    {
        private readonly IControlComponentHolder _visibilityStates;

        /// <summary>
        /// The optional id lets a subclass bind to a holder with a different name.
        /// </summary>
        protected WheelTopBannerViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, string visibilityStatesHolderName = "visibility_states") : base(rootNode, contentManager)
        {
            _visibilityStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>(visibilityStatesHolderName);
        }
        
        public void ShowBanner()
        {
            _visibilityStates.ToState("static");
        }

        public void HideBanner()
        {
            _visibilityStates.ToState("hidden");
        }
        
        public AbstractAction GetShowBannerAction()
        {
            return _visibilityStates.GetActionToChangeStateAndWait("show");
        }

        public AbstractAction GetHideBannerAction()
        {
            return _visibilityStates.GetActionToChangeStateAndWait("hide");
        }
    }
}
