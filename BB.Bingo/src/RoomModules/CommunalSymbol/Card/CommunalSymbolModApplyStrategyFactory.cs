/*
 * Builds the communal symbol apply strategy for a render node by creating a plain inner strategy
 * with one delegate and passing the node and that strategy to a second delegate that wraps it.
 */
using System;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolModApplyStrategyFactory : IModApplyStrategyFactory
    {
        private readonly Func<ReferenceRenderNode, IModApplyStrategy> _modApplyStrategyFactory;
        private readonly Func<ReferenceRenderNode, IModApplyStrategy, ICommunalSymbolModApplyStrategy> _communalSymbolModApplyStrategyFactory;

        public CommunalSymbolModApplyStrategyFactory(
            Func<ReferenceRenderNode, IModApplyStrategy> modApplyStrategyFactory,
            Func<ReferenceRenderNode, IModApplyStrategy, ICommunalSymbolModApplyStrategy> communalSymbolModApplyStrategyFactory)
        {
            _modApplyStrategyFactory = modApplyStrategyFactory;
            _communalSymbolModApplyStrategyFactory = communalSymbolModApplyStrategyFactory;
        }

        public IModApplyStrategy Create(ReferenceRenderNode renderNode)
        {
            // The inner strategy is built first because the wrapper delegate takes it as an
            // argument; each call produces a new pair that shares the given render node.
            return _communalSymbolModApplyStrategyFactory(renderNode, _modApplyStrategyFactory(renderNode));
        }
    }
}
