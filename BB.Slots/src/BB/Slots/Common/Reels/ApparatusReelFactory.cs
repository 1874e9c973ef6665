/*
 * Builds ApparatusReel instances by combining the per-reel settings in an ApparatusReelParams
 * object with the game, enumerator factory and reels engine factory injected once into the
 * constructor, so callers supply only the reel-specific parts.
 */
using Monosyne;

namespace BB.Slots.Common.Reels
{
    internal class ApparatusReelFactory : IApparatusReelFactory
    {
        private readonly Game _game;
        private readonly IReelEnumeratorFactory _enumeratorFactory;
        private readonly IReelsEngineFactory _reelsEngineFactory;
        public ApparatusReelFactory(Game game, IReelEnumeratorFactory enumeratorFactory, IReelsEngineFactory reelsEngineFactory)
        {
            _game = game;
            _enumeratorFactory = enumeratorFactory;
            _reelsEngineFactory = reelsEngineFactory;
        }

        /// <summary>
        /// Each call makes a new reel, and every reel created by this instance shares the same two
        /// factories.
        /// </summary>
        public ApparatusReel Create(ApparatusReelParams parameters)
        {
            return new ApparatusReel(_game,
                parameters.CellGroup,
                parameters.Behavior,
                parameters.StaticContainer,
                parameters.AnimContainer,
                parameters.CroppedAnimContainer,
                parameters.SymbolsSource,
                parameters.SymbolBundles,
                _enumeratorFactory,
                _reelsEngineFactory);
        }
    }
}
