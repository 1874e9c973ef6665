/*
 * Fills the jackpot slot panel with a prize amount as fixed-width digits, switching the panel to a
 * layout sized to the largest possible prize.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal class JackpotSlotComponent : IJackpotSlotComponent
    {
        private const int MinimumRouletteAmount = 2;

        private readonly AbstractNode _rootNode;
        private readonly IControlComponentHolder _slotStates;

        public JackpotSlotComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
            _slotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("slots_states");
        }

        public void SetupSlotPanel(int maxPrize, int factPrize)
        {
            // Width is the maximum prize's digit count, at least two. For example, maxPrize 1500
            // and factPrize 75 give width 4, state amount_4, left pad 2 and symbols 0, 0, 7, 5.
            int numeralsCount = Math.Max(MinimumRouletteAmount, maxPrize.ToString().Length);
            string factPrizeText = factPrize.ToString();
            int leftPad = Math.Max(0, numeralsCount - factPrizeText.Length);
            _slotStates.ToState($"amount_{numeralsCount}");

            for (int i = 0; i < numeralsCount; i++) {
                // When the actual prize has more digits than the width, the pad is zero and only
                // its leading digits are written.
                string symbol = i < leftPad ? "0" : factPrizeText[i - leftPad].ToString();
                AbstractTextRendererNode textNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>($"symbol_{i}");
                textNode.SetText(symbol);
            }
        }
    }
}
