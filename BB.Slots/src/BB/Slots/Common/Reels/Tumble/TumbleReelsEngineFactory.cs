/*
 * Creates a new TumbleReelsEngine per request, passing the stored game together with the symbol
 * model, renderers, config and enumerator taken from the parameters.
 */
using BB.Features.Reels;
using BB.Features.ReelsEngine;
using Monosyne;

namespace BB.Slots.Common.Reels.Tumble
{
    internal class TumbleReelsEngineFactory : IReelsEngineFactory
    {
        private readonly Game _game;

        public TumbleReelsEngineFactory(Game game)
        {
            _game = game;
        }

        public ReelsEngine Create(ReelsEngineParams parameters)
        {
            return new TumbleReelsEngine(
                _game,
                parameters.SymbolModel,
                parameters.StaticRender,
                parameters.AnimRender,
                parameters.LongAnimRender,
                parameters.Config,
                parameters.Enumerator);
        }
    }
}
