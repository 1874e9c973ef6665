/*
 * Wraps one arrow of the rules popup. Clicks on the arrow_btn node are passed on through Clicked,
 * and SetVisibility moves the arrow node between its show and hide states.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Rules
{
    internal class PvpArrowButtonComponent : IPvpArrowButtonComponent
    {
        private readonly IControlComponentHolder _arrowStates;
        
        /// <summary>
        /// Starts as false, so a first SetVisibility(false) does nothing and leaves the node in
        /// whatever state it loaded with. Only an actual change starts a state transition.
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// The empty starting handler means Clicked can be raised without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public PvpArrowButtonComponent(ContainerNode rootNode)
        {
            _arrowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("arrow");
            var arrowButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("arrow_btn");

            arrowButton.Clicked += () => Clicked();
        }

        public void SetVisibility(bool isVisible)
        {
            if (_isVisible == isVisible)
            {
                return;
            }
            
            _arrowStates.ToState(isVisible ? "show" : "hide");

            _isVisible = isVisible;
        }
    }
}
