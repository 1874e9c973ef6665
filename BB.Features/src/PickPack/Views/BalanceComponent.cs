/*
 * Wraps the balance button and text of the pick-pack view. It forwards button clicks as Clicked,
 * sets the shown balance text, and hands out state animations built on the button. Visibility is
 * tracked in _isShown, so Show unblocks the button and plays the appear state only when it was
 * hidden.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.PickPack.Views
{
    internal class BalanceComponent : IBalanceComponent
    {
        public event Action Clicked = () => { };

        public AbstractTextRendererNode BalanceText { get; }
        public AbstractNode BalanceUpdateDestinationNode { get; }
        private readonly AbstractButtonNode _balanceButton;
        /// <summary>
        /// Starts true, so a Show before any Hide returns early. Hide does not check it and replays
        /// the hide state each time it is called.
        /// </summary>
        private bool _isShown = true;

        public BalanceComponent(AbstractNode rootNode)
        {
            BalanceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("balance_tf");
            _balanceButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("balance_btn");
            _balanceButton.Clicked += () => Clicked();
            BalanceUpdateDestinationNode = rootNode.FindByIdAndVerify<AbstractNode>("land_reward_ph");
        }

        public void Show()
        {
            if (_isShown)
            {
                return;
            }

            _isShown = true;
            _balanceButton.BlockEvents = false;
            _balanceButton.ToState("appear");
        }

        public void Hide()
        {
            _isShown = false;
            // Blocking events stops clicks from reaching Clicked while the button is hidden.
            _balanceButton.BlockEvents = true;
            _balanceButton.ToState("hide");
        }

        public void SetBalance(string balance)
        {
            BalanceText.SetText(balance);
        }

        public AbstractIntervalAction GetUpdateAction()
        {
            return _balanceButton.ChangeStateAndWait("animation");
        }

        public AbstractIntervalAction GetRecompletedAction()
        {
            return _balanceButton.ChangeStateAndWait("recomplete_anim");
        }
    }
}
