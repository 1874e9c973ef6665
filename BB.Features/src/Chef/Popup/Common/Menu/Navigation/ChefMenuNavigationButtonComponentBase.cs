/*
 * Base for a menu navigation button: it looks up the child nodes of one button node by fixed ids
 * and switches their visual states by state name. Derived classes decide what a click does through
 * OnButtonClicked, which the constructor wires to the button's Clicked event. They use the
 * protected setters to show the name, cook readiness, promo sign, completion mark and locked or
 * unlocked background.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    internal abstract class ChefMenuNavigationButtonComponentBase
    {
        #region FIELDS

        private readonly AbstractTextRendererNode _textField;
        private readonly IControlComponentHolder _soundStates;
        private readonly AbstractNode _tooltipPositionNode;
        private readonly IControlComponentHolder _checkReady;
        private readonly IControlComponentHolder _promoBanner;

        protected readonly AbstractButtonNode Button;
        protected readonly IControlComponentHolder CheckComplete;
        protected readonly IControlComponentHolder Background;

        #endregion


        #region PUBLIC FIELDS

        /// <summary>
        /// Index supplied by the owning navigation component, which sorts its buttons by it.
        /// </summary>
        public readonly int ButtonIndex;

        #endregion

        #region CTORS

        protected ChefMenuNavigationButtonComponentBase(AbstractButtonNode buttonNode, int index)
        {
            Button = buttonNode;
            ButtonIndex = index;
            // Every click of the wrapped button is routed to the derived class's handler.
            Button.Clicked += OnButtonClicked;

            _textField = buttonNode.FindById<AbstractTextRendererNode>("name");
            CheckComplete = buttonNode.FindById<IControlComponentHolder>("check_complete");
            Background = buttonNode.FindById<IControlComponentHolder>("item_bg");
            _soundStates = buttonNode.FindById<IControlComponentHolder>("click_sound_states");
            _checkReady = buttonNode.FindByIdAndVerify<IControlComponentHolder>("check_ready");
            _promoBanner =
                buttonNode.FindByIdAndVerify<IControlComponentHolder>("promo_sign");

            _tooltipPositionNode = buttonNode.FindById("tooltip_position");
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Read on each access from the world transform of the tooltip_position node, so it
        /// reflects where the button is at that moment.
        /// </summary>
        public Vector2D TooltipPosition => _tooltipPositionNode.TransformModel.WorldTransform.Position;

        #endregion

        #region METHODS

        public void SetLocked()
        {
            Background.ToState("bg_locked");
        }

        public void SetUnlocked()
        {
            Background.ToState("bg_main");
        }

        public void ShowCompleted()
        {
            CheckComplete.ToState("show");
        }

        public void ShowUncompleted()
        {
            CheckComplete.ToState("hide");
        }

        /// <summary>
        /// The click sound is chosen by switching a state holder to "unlocked" or "locked", so it
        /// follows the lock flag passed in.
        /// </summary>
        protected void PlayClickSound(bool isUnlocked)
        {
            _soundStates.ToState(isUnlocked ? "unlocked" : "locked");
        }

        /// <summary>
        /// The button itself is used as a state holder: "up" shows it and "empty" hides it.
        /// </summary>
        protected void SetButtonVisibility(bool isVisible)
        {
            ((IControlComponentHolder)Button).ToState(isVisible ? "up" : "empty");
        }

        protected void SetName(string name)
        {
            _textField.SetText(name);
        }

        protected void SetCheckReadyState(CookStateType cookState)
        {
            _checkReady.ToState(GetCheckReadyState(cookState));
        }

        protected void SetPromoVisibility(bool isPromoActive)
        {
            _promoBanner.ToState(isPromoActive
                ? "show"
                : "hide");
        }

        /// <summary>
        /// Maps a cook state to a check_ready state name: Locked, NotReadyToCook and
        /// AlmostReadyToCook all hide the mark, ReadyToCook shows it, and ReadyToCookFirstTime uses
        /// its own state; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetCheckReadyState(CookStateType cookState)
        {
            switch (cookState)
            {
                case CookStateType.Locked:
                case CookStateType.NotReadyToCook:
                case CookStateType.AlmostReadyToCook:
                    return "hide";
                case CookStateType.ReadyToCook:
                    return "show";
                case CookStateType.ReadyToCookFirstTime:
                    return "show_first_time";
                default:
                    throw new ArgumentOutOfRangeException(nameof(cookState), cookState, null);
            }
        }

        #endregion

        #region ABSTRACT METHODS

        /// <summary>
        /// Called on each click of the wrapped button; implementations decide which event to raise.
        /// </summary>
        protected abstract void OnButtonClicked();

        #endregion
    }
}
