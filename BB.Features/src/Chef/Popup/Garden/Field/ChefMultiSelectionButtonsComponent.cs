/*
 * Drives the multi-selection buttons through three visual states: hidden, shown with both
 * select-all and done, and shown with done only. Each call picks the animation state from the
 * current pair of flags, so the same request can play a different transition or none. A third flag
 * lets only the first click pass from either button until Show enables them again.
 */
using System;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefMultiSelectionButtonsComponent : IChefMultiSelectionButtonsComponent
    {
        /// <summary>
        /// Holds the named animation states that every transition is switched through.
        /// </summary>
        private readonly IControlComponentHolder _buttonsStates;

        private bool _isShown;
        private bool _isSelectButtonShown;
        /// <summary>
        /// Shared by both buttons: one click on either disables both.
        /// </summary>
        private bool _areButtonsEnabled;

        public ChefMultiSelectionButtonsComponent(ContainerNode rootNode)
        {
            _buttonsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("select_all_states");

            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_select").Clicked += OnSelectAllButtonClicked;
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_done").Clicked += OnDoneButtonClicked;
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action SelectAllButtonClicked = () => {};
        public event Action DoneButtonClicked = () => {};

        /// <summary>
        /// From hidden it plays "show", and from done-only it plays "appear_select_all". When
        /// everything is already shown it plays nothing and leaves the enabled flag unchanged.
        /// </summary>
        public void Show()
        {
            if (!_isShown)
            {
                _areButtonsEnabled = true;
                
                _buttonsStates.ToState("show");
            }
            else if (!_isSelectButtonShown)
            {
                _areButtonsEnabled = true;
                
                _buttonsStates.ToState("appear_select_all");
            }

            _isShown = true;
            _isSelectButtonShown = true;
        }

        /// <summary>
        /// Chooses the hide animation that matches what is on screen. It plays nothing if the
        /// buttons are already hidden.
        /// </summary>
        public void Hide()
        {
            if (_isSelectButtonShown)
            {
                _buttonsStates.ToState("hide");
            }
            else if (_isShown)
            {
                _buttonsStates.ToState("hide_done");
            }

            _isShown = false;
            _isSelectButtonShown = false;
        }

        /// <summary>
        /// Moves from both buttons to done only. Calling it again, or while hidden, does nothing.
        /// </summary>
        public void HideSelectAllButton()
        {
            if (_isSelectButtonShown)
            {
                _isSelectButtonShown = false;
                
                _buttonsStates.ToState("disappear_select_all");
            }
        }

        /// <summary>
        /// Ignoring clicks while disabled stops a repeated tap from raising the event twice before
        /// the panel reacts.
        /// </summary>
        private void OnDoneButtonClicked()
        {
            if (!_areButtonsEnabled)
            {
                return;
            }

            _areButtonsEnabled = false;
            
            DoneButtonClicked();
        }

        private void OnSelectAllButtonClicked()
        {
            if (!_areButtonsEnabled)
            {
                return;
            }

            _areButtonsEnabled = false;
            
            SelectAllButtonClicked();
        }
    }
}
