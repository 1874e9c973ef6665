/*
 * Holds the jackpot tooltip's amount texts and returns actions that play or hide it. SetAmount
 * writes the current amount and, when an old amount is given, also shows that old amount crossed
 * out.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class JackpotTooltipView : IJackpotTooltipView
    {
        private readonly ControlNode _rootNode;
        private readonly ControlNode _amountNode;
        private readonly ContainerNode _jackpotAmountTextHolder;
        private readonly ContainerNode _jackpotOldAmountTextHolder;

        public JackpotTooltipView(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _amountNode = _rootNode.FindById<ControlNode>("amount");
            _jackpotAmountTextHolder = _rootNode.FindById<ContainerNode>("jackpot_amount_text_holder");
            _jackpotOldAmountTextHolder = _rootNode.FindById<ContainerNode>("jackpot_amount_old_text_holder");
        }

        public void SetAmount(string currentRewardText, string? oldRewardText = null)
        {
            // Only a non-empty old amount changes the "amount" state to "cross". With null or
            // empty, the state is left as it was, not reset, and the old text keeps its previous
            // value.
            if (!string.IsNullOrEmpty(oldRewardText))
            {
                _amountNode.ToState("cross");
                _jackpotOldAmountTextHolder.FindById<AbstractTextRendererNode>("reward_txt").TextRenderer.Text =
                    oldRewardText!;
            }

            _jackpotAmountTextHolder.FindById<AbstractTextRendererNode>("reward_txt").TextRenderer.Text =
                currentRewardText;
        }

        /// <summary>
        /// Play and Hide both return state-change actions on the tooltip root, for "play" and
        /// "hide", for the caller to run.
        /// </summary>
        public AbstractAction Play()
        {
            return _rootNode.ChangeStateAndWait("play");
        }

        public AbstractAction Hide()
        {
            return _rootNode.ChangeStateAndWait("hide");
        }
    }
}
