/*
 * Shows the ticket balance widget and forwards taps on its button through BalanceButtonClicked. It
 * hands out show, hide and increase actions for the caller to run. The increase action plays the
 * widget's update state while the text counts from the old balance to the new one.
 */
using System;
using BB.Features.Pvp.Core.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpBalanceComponent : IPvpBalanceComponent
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even when nothing
        /// has subscribed.
        /// </summary>
        public event Action BalanceButtonClicked = () => { };

        private readonly AbstractTextRendererNode _balanceText;
        private readonly IControlComponentHolder _widgetStates;

        public PvpBalanceComponent(ContainerNode rootNode)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("balance_btn").Clicked += () => BalanceButtonClicked();
            _balanceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("balance_tf");
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("balance_widget");

            // The placeholder node is exposed so callers can position flying tickets relative to
            // the balance widget.
            TicketsPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("fly_ticket_ph");
            Content = rootNode;
        }

        public void SetBalance(int balance)
        {
            _balanceText.SetText(balance.ToCommaSeparatedString());
        }

        public AbstractAction GetShowAction()
        {
            return _widgetStates.ChangeStateAndWait("show_widget");
        }

        public AbstractAction GetHideAction()
        {
            return _widgetStates.ChangeStateAndWait("hide_widget");
        }

        /// <summary>
        /// The count and the state change run side by side. For example, oldBalance 120 with
        /// addedTickets 6 animates the label from 120 to 126 over durationMs, with linear
        /// interpolation.
        /// </summary>
        public AbstractAction GetIncreaseAction(int oldBalance, int addedTickets, int durationMs)
        {
            int newBalance = oldBalance + addedTickets;
            return new Parallel(
                _widgetStates.ChangeStateAndWait("update_widget"),
                new AnimateTextLabelIntValueAction(_balanceText, oldBalance, newBalance, durationMs,
                    MathHelper.LinearIntInterpolationDelegate)
            );
        }

        public ContainerNode Content { get; }
        public AbstractNode TicketsPlaceholder { get; }
    }
}
