/*
 * Builds SpicyHotApparatusReel instances. Each one mixes per-reel parameters with the game,
 * enumerator factory and reels engine factory that are injected once into the factory. Every
 * Create call returns a new reel.
 */
using Monosyne;
using BB.Slots.Common.Reels;

namespace BB.Slots.Machines.Game948.Reels
{
    internal class SpicyHotApparatusReelFactory : IApparatusReelFactory
    {
        private readonly Game _game;
        private readonly IReelEnumeratorFactory _enumeratorFactory;
        private readonly IReelsEngineFactory _reelsEngineFactory;

        public SpicyHotApparatusReelFactory(
            Game game,
            IReelEnumeratorFactory enumeratorFactory,
            IReelsEngineFactory reelsEngineFactory
            )
        {
            _game = game;
            _enumeratorFactory = enumeratorFactory;
            _reelsEngineFactory = reelsEngineFactory;
        }

        public ApparatusReel Create(ApparatusReelParams parameters)
        {
            // SymbolsSource from the parameters becomes the reel's original source, which
            // ConfigureEnumerator later restores. The containers and cell group pass through
            // unchanged.
            return new SpicyHotApparatusReel(
                _game,
                parameters.CellGroup,
                parameters.Behavior,
                parameters.StaticContainer,
                parameters.AnimContainer,
                parameters.CroppedAnimContainer,
                parameters.SymbolsSource,
                parameters.SymbolBundles,
                _enumeratorFactory,
                _reelsEngineFactory
            );
        }
    }
}
