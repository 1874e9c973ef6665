/*
 * Gathers the progress bar's indicator nodes into two ordered groups, initial and extended, and
 * addresses both through one continuous index. Each indicator pairs a container node with its
 * state holder, gives its world position as a fly target, and fills by switching to the "on"
 * state.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar
{
    internal class HosRoundProgressBarIndicator
    {
        private readonly ContainerNode _rootNode;
        private readonly IControlComponentHolder _componentHolder;

        public HosRoundProgressBarIndicator(ContainerNode rootNode, IControlComponentHolder componentHolder)
        {
            _rootNode = rootNode;
            _componentHolder = componentHolder;
        }

        /// <summary>
        /// Read from the node's world transform at call time, so it follows any layout movement.
        /// </summary>
        public Vector2D TargetWorldPosition => _rootNode.TransformModel.WorldTransform.Position;

        public Task SetOnStateAsync(CancellationToken token) => _componentHolder.ToStateAsync("on", token);
    }

    internal class HosRoundProgressBarIndicatorsComponent
    {
        private readonly System.Collections.Generic.IReadOnlyList<HosRoundProgressBarIndicator> _initialIndicators;
        private readonly System.Collections.Generic.IReadOnlyList<HosRoundProgressBarIndicator> _extendedIndicators;

        public HosRoundProgressBarIndicatorsComponent(AbstractNode rootNode)
        {
            // The initial group comes from the "indicators" node and the extended group from
            // "indicators2". Both are copied into arrays once, so later lookups only index them.
            _initialIndicators = CreateIndicators(rootNode, "indicators").ToArray();
            _extendedIndicators = CreateIndicators(rootNode, "indicators2").ToArray();
        }

        /// <summary>
        /// The initial group's size is both the phase threshold and the first extended index.
        /// </summary>
        public int InitialIndicatorsThreshold => _initialIndicators.Count;

        public int IndicatorsCount => _initialIndicators.Count + _extendedIndicators.Count;

        public HosRoundProgressBarIndicator GetIndicator(int index)
        {
            // Indices past the initial group shift into the extended one; with 5 initial
            // indicators, index 7 returns extended[2].
            if (index > InitialIndicatorsThreshold - 1)
            {
                return _extendedIndicators[index - InitialIndicatorsThreshold];
            }
            return _initialIndicators[index];
        }

        public Task FillIndicatorAsync(int index, CancellationToken token) =>
            GetIndicator(index).SetOnStateAsync(token);

        /// <summary>
        /// Children are found by the "indicator{0}" index pattern, and each one's holder is looked
        /// up by the id of that same node.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<HosRoundProgressBarIndicator> CreateIndicators
            (AbstractNode rootNode, string indicatorNodeId) =>
            rootNode.FindById<ContainerNode>(indicatorNodeId)
                .FindByIndexFormat<ContainerNode>("indicator{0}")
                .ToList()
                .Select(n => new HosRoundProgressBarIndicator(n, n.FindById<IControlComponentHolder>(n.Id)));
    }
}
