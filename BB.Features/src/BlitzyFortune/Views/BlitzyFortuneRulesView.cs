/*
 * Rules popup for BlitzyFortune. The constructor looks up its buttons, text fields and animation
 * state holder by node id in the given root. It wires the close button so that closing completes
 * the popup with Unit.Nothing. SetRulesData then fills in the final-milestone text.
 */
using Monosyne;
using Monosyne.Scene.V3.Scene2D;
using BB.Assets;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using BB.MonosyneExt;

namespace BB.Features.BlitzyFortune.Views
{
    internal class BlitzyFortuneRulesView : Popup<Unit>, IBlitzyFortuneRulesView
    {
        private readonly AbstractButtonNode _showVideoButton;
        private readonly AbstractButtonNode _showCalculationButton;
        private readonly AbstractTextRendererNode _txtLastDayProgress;
        private readonly AbstractTextRendererNode _txtLastDayText;
        private readonly AbstractTextRendererNode _txtLastDayImage;
        private readonly IControlComponentHolder _animationStates;

        public BlitzyFortuneRulesView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // Each lookup uses a fixed node id, so renaming a node in the layout requires changing
            // the matching id string here.
            _showVideoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_video");
            _showCalculationButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_calculation_rules");
            _txtLastDayProgress = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress_final_day");
            _txtLastDayText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_final_day_text");
            _txtLastDayImage = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_final_day_image");
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("states_animation");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"), Unit.Nothing);
        }
        
        /// <summary>
        /// The same milestone string goes into all three final-day text nodes, e.g. "30" appears in
        /// the progress, text and image fields alike.
        /// </summary>
        public void SetRulesData(string lastMilestone)
        {
            _txtLastDayProgress.SetText(lastMilestone);
            _txtLastDayText.SetText(lastMilestone);
            _txtLastDayImage.SetText(lastMilestone);
        }
    }
}
