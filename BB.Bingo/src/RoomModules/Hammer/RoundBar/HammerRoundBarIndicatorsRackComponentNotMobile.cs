/*
 * Controls a row of indicator nodes found by the ids "indicator0", "indicator1" and so on. A state
 * holder shows how many of those indicators are in use. The indicator list is built once in the
 * constructor and never changes, and callers address indicators by a 1-based number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarIndicatorsRackComponentNotMobile: IHammerRoundBarIndicatorsRackComponent
    {
        private const string InidcatorNodeIdPattern = "indicator{0}";
        private const string AmountStatePattern = "x{0}";
        private const string IndicatorsComponentHolderId = "indicators";

        private readonly IControlComponentHolder _indicatorsComponentHolder;
        private readonly IReadOnlyList<HammerRoundProgressBarIndicatorComponent> _indicators;

        public HammerRoundBarIndicatorsRackComponentNotMobile(ContainerNode rootNode)
        {
            _indicatorsComponentHolder = rootNode.FindById<IControlComponentHolder>(IndicatorsComponentHolderId);
            // ToArray runs the lazy node search once, so indicator lookup happens only during
            // construction.
            _indicators = CreateIndicators(rootNode).ToArray();
        }

        public void SetSupportIndicatorsAmount(int amount)
        {
            // The amount is checked only against the indicators found; e.g. with 5 indicators, 6
            // throws while 3 switches the holder to state "x3".
            if (amount > _indicators.Count)
            {
                throw new InvalidOperationException($"Inicators rack doesn't support {amount} indicators.");
            }

            var state = string.Format(AmountStatePattern, amount);
            _indicatorsComponentHolder.ToState(state);
        }

        public HammerRoundProgressBarIndicatorComponent GetIndicator(int number)
        {
            // Number 1 maps to "indicator0"; 0 or a number above the count throws from the array
            // index.
            return _indicators[number - 1];
        }

        public void FillIndicator(int number)
        {
            _ = GetIndicator(number).OnAsync();
        }

        private static IEnumerable<HammerRoundProgressBarIndicatorComponent> CreateIndicators(
            ContainerNode rootNode)
        {
            // Ids are tried from 0 upward and the search stops at the first missing node, so a gap
            // in the numbering leaves out every later indicator.
            var i = 0;
            while (true)
            {
                var stateNodeId = string.Format(InidcatorNodeIdPattern, i);
                var indicatorNode = rootNode.FindById<ContainerNode>(stateNodeId);
                if (indicatorNode is null)
                {
                    break;
                }

                // The indicator's state holder has the same id as its node and is looked up inside
                // that node.
                var indicatorStateHolder = indicatorNode.FindById<IControlComponentHolder>(stateNodeId);
                yield return new HammerRoundProgressBarIndicatorComponent(indicatorNode, indicatorStateHolder);
                ++i;
            }
        }
    }
}
