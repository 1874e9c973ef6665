/*
 * Displays an indicator with a percentage text, a comment and an optional extra text whose
 * rotation is controlled by a separate state holder. Show fills the texts, enables rotation only
 * when extra text is present, then switches to "show". PauseRotateAnimation and
 * ResumeRotateAnimation do nothing until Show has enabled rotation.
 */
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class PrsIndicatorComponent : IPrsIndicatorComponent
    {
        private readonly IControlComponentHolder _prsIndicatorStates;
        
        private readonly TextLayoutElementNode _prsIndicatorPercent;
        private readonly TextBlockLayoutElementNode _prsIndicatorComment;

        private readonly AbstractTextRendererNode _additionIndicatorTextNode;
        private readonly IControlComponentHolder _rotationStates;
        /// <summary>
        /// Set by Show when extra text is present. It gates both rotate methods, so they have no
        /// effect on an indicator that has not received extra text.
        /// </summary>
        private bool _rotationAnimationAvailable;
        public PrsIndicatorComponent(ContainerNode rootNode)
        {
            _prsIndicatorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("prs_indicator_states");

            _prsIndicatorPercent = rootNode.FindByIdAndVerify<TextLayoutElementNode>("tf_prs_indicator_text");
            _prsIndicatorComment = rootNode.FindByIdAndVerify<TextBlockLayoutElementNode>("tf_prs_indicator_comment_text");
            // The rotation holder is found under the "status_boost_left_text_states" id. Its
            // "static" and "anim" states are the paused and the running rotation.
            _rotationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("status_boost_left_text_states");
            _additionIndicatorTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("additional_indicator_text");
        }

        public void Show(TabPrsIndicatorModel tabPrsIndicatorModel)
        {
            _prsIndicatorPercent.ChangeText(tabPrsIndicatorModel.IndicatorText);
            _prsIndicatorComment.ChangeText(tabPrsIndicatorModel.IndicatorCommentText);
            
            string additionalIndicatorText = tabPrsIndicatorModel.AdditionalIndicatorText;
            if (!string.IsNullOrEmpty(additionalIndicatorText))
            {
                _rotationAnimationAvailable = true;

                _additionIndicatorTextNode.SetText(additionalIndicatorText);
                // Starts rotation at once for the new text. With null or empty extra text, the
                // node keeps its earlier text and no rotation state is requested.
                ResumeRotateAnimation();
            }
            
            _prsIndicatorStates.ToState("show");
        }

        public void Hide()
        {
            _prsIndicatorStates.ToState("hide");
        }

        public void PauseRotateAnimation()
        {
            if (_rotationAnimationAvailable)
            {
                _rotationStates.ToState("static");
            }
        }
        
        public void ResumeRotateAnimation()
        {
            if (_rotationAnimationAvailable)
            {
                _rotationStates.ToState("anim");
            }
        }
    }
}
