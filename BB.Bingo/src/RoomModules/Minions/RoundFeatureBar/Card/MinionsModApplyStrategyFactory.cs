/*
 * Builds the Minions apply strategy for a render node: it first creates a base strategy for that
 * node, then wraps it, so the outer and inner strategies work on the same render node.
 */
using System;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    internal class MinionsModApplyStrategyFactory : IModApplyStrategyFactory
    {
        private readonly Func<ReferenceRenderNode, IModApplyStrategy> _modApplyStrategyFactory;
        private readonly Func<ReferenceRenderNode, IModApplyStrategy, IMinionsModApplyStrategy> _minionsModApplyStrategyFactory;

        public MinionsModApplyStrategyFactory(Func<ReferenceRenderNode, IModApplyStrategy> modApplyStrategyFactory,
            Func<ReferenceRenderNode, IModApplyStrategy, IMinionsModApplyStrategy> minionsModApplyStrategyFactory)
        {
            _modApplyStrategyFactory = modApplyStrategyFactory;
            _minionsModApplyStrategyFactory = minionsModApplyStrategyFactory;
        }

        public IModApplyStrategy Create(ReferenceRenderNode renderNode)
        {
            // The base strategy is created first because the wrapper's factory takes it as an
            // argument; disposing the wrapper also disposes it.
            return _minionsModApplyStrategyFactory(renderNode, _modApplyStrategyFactory(renderNode));
        }
    }
}
