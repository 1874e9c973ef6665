/*
 * Base for every wedge view. It looks up a blur state holder and a redraw-mode state holder, lets
 * the wheel toggle blur on and off, and lets subclasses stop redrawing once their content is set.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal abstract class WedgeViewBase : ContentView
    {
        private readonly IControlComponentHolder _wedgeBlurStates;
        private readonly IControlComponentHolder _wedgeRedrawModeStates;

        protected WedgeViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _wedgeBlurStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wedge_blur_states");
            _wedgeRedrawModeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wedge_redraw_mode_states");
        }

        public void SwitchOnBlur()
        {
            _wedgeBlurStates.ToState("on");
        }

        public void SwitchOffBlur()
        {
            _wedgeBlurStates.ToState("off");
        }

        /// <summary>
        /// Called by subclasses after they fill in text or icons; "once" is the same state name the
        /// wheel uses to switch its own redraw mode off.
        /// </summary>
        protected void StopWedgeRedrawing()
        {
            _wedgeRedrawModeStates.ToState("once");
        }
    }
}
