/*
 * Builds, per round, the widgets that show picks left, total win and the win meter. WithModel must
 * run before the getters or Dispose: it finds every matching node under Root, gives the nodes
 * inside each round's container to that round, and treats the rest as shared. Each round gets a
 * widget over its own nodes, combined with a shared-node widget when both exist. Otherwise it gets
 * the shared widget alone, or an empty widget if neither exists. Subclasses can change widget
 * types by overriding the protected Create methods.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Monosyne;
    using Monosyne.Scene.V3;
    using BB.MonosyneExt;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Ui.WinMeter;
    using BB.Slots.Features.PickGames.Common.Utils;
    using BB.Utils;
    using Models;
    using Monosyne.Scene.V3.Nodes;

    internal class PickGameWidgetsProvider : IPickGameWidgetsProvider
    {
        protected readonly IPickGameNodesProvider NodesProvider;

        protected readonly ContainerNode Root;
        protected readonly IFramePulse Pulse;

        private ControlNode                                                      _sharedWinMeter;
        private Dictionary<int, ControlNode>                                     _roundWinMeters;
        private AbstractTextRendererNode[]                                       _sharedTotalWins;
        private Dictionary<int, AbstractTextRendererNode[]>                      _roundTotalWins;
        private AbstractTextRendererNode[]                                       _sharedPicksLeft;
        private Dictionary<int, AbstractTextRendererNode[]>                      _roundPicksLeft;
        private Dictionary<int, IPickGameWidget<WinIndicatorData>>               _winMeterWidgets;
        private Dictionary<int, IPickGameWidget<int>>                            _totalWinWidgets;
        private Dictionary<int, IPickGameWidget<int>>                            _picksLeftWidgets;

        public PickGameWidgetsProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse)
        {
            NodesProvider = nodesProvider;
            Root = root;
            Pulse = pulse;
        }

        public virtual IPickGameWidgetsProvider WithModel(PickGameModel model)
        {
            _roundWinMeters = new Dictionary<int, ControlNode>();
            _roundTotalWins = new Dictionary<int, AbstractTextRendererNode[]>();
            _roundPicksLeft = new Dictionary<int, AbstractTextRendererNode[]>();

            // These are Lists so that nodes claimed by a round can be removed from them below,
            // leaving only shared nodes.
            var totalWinMeters   = Root.FindAllById<ControlNode>(NodeNaming.WinMeterId).ToList();
            var totalWinTexts    = Root.FindAllById<AbstractTextRendererNode>(NodeNaming.TotalWinId).ToList();
            var totalPicksLeft   = Root.FindAllById<AbstractTextRendererNode>(NodeNaming.PicksLeftId).ToList();

            foreach (var round in model.Rounds)
            {
                int i                = round.Index;
                var rootNode         =  (AbstractNode) NodesProvider.GetRoundContainer(i);

                // Only the one meter that FindById returns is claimed per round; any other meters
                // in the container stay in totalWinMeters.
                var winMeter         = rootNode.FindById<ControlNode>(NodeNaming.WinMeterId);
                var totalWinTextsNew = rootNode.FindAllById<AbstractTextRendererNode>(NodeNaming.TotalWinId).ToArray();
                var totalPicksLeftNew = rootNode.FindAllById<AbstractTextRendererNode>(NodeNaming.PicksLeftId).ToArray();

                _roundWinMeters[i]   = winMeter;
                _roundTotalWins[i]   = totalWinTextsNew.ToArray();
                _roundPicksLeft[i]   = totalPicksLeftNew.ToArray();

                // Removal is by reference. A null winMeter removes nothing and later marks the
                // round as having no meter of its own.
                totalWinMeters.Remove(winMeter);

                foreach (var text in totalWinTextsNew)
                {
                    totalWinTexts.Remove(text);
                }

                foreach (var text in totalPicksLeftNew)
                {
                    totalPicksLeft.Remove(text);
                }
            }

            // Only the first leftover meter becomes the shared one, while the shared text arrays
            // keep all leftovers. For example, two rounds that each hold one total-win text, plus
            // one text outside any round, leave a single shared text. Each round's total-win
            // widget is then a composite of its own text and that shared text.
            _sharedWinMeter = totalWinMeters.FirstOrDefault();
            _sharedTotalWins = totalWinTexts.ToArray();
            _sharedPicksLeft = totalPicksLeft.ToArray();

            _winMeterWidgets = new Dictionary<int, IPickGameWidget<WinIndicatorData>>();
            _totalWinWidgets = new Dictionary<int, IPickGameWidget<int>>();
            _picksLeftWidgets = new Dictionary<int, IPickGameWidget<int>>();

            // A second pass is needed because the shared nodes are known only after every round
            // has claimed its own.
            foreach (var round in model.Rounds)
            {
                int i = round.Index;

                if (_roundWinMeters[i] != null)
                {
                    var winMeterWidget = CreateWinMeterWidget(_roundWinMeters[i]);

                    if (_sharedWinMeter != null)
                    {
                        // The round meter and the shared meter each get their own WinMeterWidget,
                        // and the composite feeds both.
                        winMeterWidget = new CompositePickGameWidget<WinIndicatorData>(new[] {winMeterWidget, CreateWinMeterWidget(_sharedWinMeter)});
                    }

                    _winMeterWidgets[i] = winMeterWidget;
                }
                else if(_sharedWinMeter != null)
                {
                    _winMeterWidgets[i] = CreateWinMeterWidget(_sharedWinMeter);
                }
                else
                {
                    // An EmptyWidget fallback gives every round index from the model an entry in
                    // each dictionary.
                    _winMeterWidgets[i] = new EmptyWidget<WinIndicatorData>();
                }

                if (!_roundTotalWins[i].IsNullOrEmpty())
                {
                    var widget = CreateTotalWinWidget(_roundTotalWins[i], Pulse);
                    if (!_sharedTotalWins.IsNullOrEmpty())
                    {
                        widget = new CompositePickGameWidget<int>(new[] {widget, CreateTotalWinWidget(_sharedTotalWins, Pulse)});
                    }

                    _totalWinWidgets[i] = widget;
                }
                else if (!_sharedTotalWins.IsNullOrEmpty())
                {
                    _totalWinWidgets[i] = CreateTotalWinWidget(_sharedTotalWins, Pulse);
                }
                else
                {
                    _totalWinWidgets[i] = new EmptyWidget<int>();
                }

                if (!_roundPicksLeft[i].IsNullOrEmpty())
                {
                    var widget = CreatePicksLeftWidget(_roundPicksLeft[i]);
                    if (!_sharedPicksLeft.IsNullOrEmpty())
                    {
                        widget = new CompositePickGameWidget<int>(new[] {widget, CreatePicksLeftWidget(_sharedPicksLeft)});
                    }

                    _picksLeftWidgets[i] = widget;
                }
                else if (!_sharedPicksLeft.IsNullOrEmpty())
                {
                    _picksLeftWidgets[i] = CreatePicksLeftWidget(_sharedPicksLeft);
                }
                else
                {
                    _picksLeftWidgets[i] = new EmptyWidget<int>();
                }
            }

            return this;
        }

        /// <summary>
        /// The three getters throw KeyNotFoundException for a round index that was not in the model
        /// last passed to WithModel.
        /// </summary>
        public virtual IPickGameWidget<int> GetPicksLeftWidget(int roundIndex)
        {
            return _picksLeftWidgets[roundIndex];
        }

        public virtual IPickGameWidget<int> GetTotalWinWidget(int roundIndex)
        {
            return _totalWinWidgets[roundIndex];
        }

        public virtual IPickGameWidget<WinIndicatorData> GetWinMeterWidget(int roundIndex)
        {
            return _winMeterWidgets[roundIndex];
        }

        protected virtual IPickGameWidget<int> CreatePicksLeftWidget(AbstractTextRendererNode[] texts) {
            // Picks-left text is set directly, with no animation.
            return new PlainAmountWidget(texts);
        }

        protected virtual IPickGameWidget<int> CreateTotalWinWidget(AbstractTextRendererNode[] texts, IFramePulse pulse)
        {
            return new IncrementingAmountWidget(texts, pulse, 1000);
        }

        /// <summary>
        /// Each call makes a new TotalWinMeter driven by the node's own FramePulse rather than
        /// Pulse. A shared meter node therefore gets one TotalWinMeter for every round that uses
        /// it.
        /// </summary>
        protected virtual IPickGameWidget<WinIndicatorData> CreateWinMeterWidget(ControlNode node)
        {   
            return new WinMeterWidget(new TotalWinMeter(node.FramePulse, node));
        }

        /// <summary>
        /// Needs WithModel to have run first, because the widget dictionaries are null before that.
        /// Composite widgets are disposed through the same calls as plain ones.
        /// </summary>
        public void Dispose()
        {
            foreach (var value in _winMeterWidgets.Values)
            {
                value.DisposeIfNotNull();
            }

            foreach (var value in _totalWinWidgets.Values)
            {
                value.DisposeIfNotNull();
            }

            foreach (var value in _picksLeftWidgets.Values)
            {
                value.DisposeIfNotNull();
            }
        }
    }
}
