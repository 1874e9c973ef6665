/*
 * Creates tumbling reels on request. The game and the two factories are fixed when this factory is
 * built, and the same ones are given to every reel it creates.
 */
using BB.Slots.Common.Networking.Models.Machine;
using Monosyne;

namespace BB.Slots.Common.Reels.Tumble
{
    /// <summary>
    /// Builds TumbleApparatusReel instances, mixing shared factories from construction with
    /// per-reel data from ApparatusReelParams.
    /// </summary>
    internal class TumbleApparatusReelFactory : IApparatusReelFactory
    {
        private readonly Game _game;
        private readonly IReelEnumeratorFactory _enumeratorFactory;
        private readonly IReelsEngineFactory _reelsEngineFactory;

        public TumbleApparatusReelFactory(Game game, IReelEnumeratorFactory enumeratorFactory, IReelsEngineFactory reelsEngineFactory)
        {
            _game = game;
            _enumeratorFactory = enumeratorFactory;
            _reelsEngineFactory = reelsEngineFactory;
        }

        /// <summary>
        /// Returns the reel as ApparatusReel, so callers going through IApparatusReelFactory see
        /// only the base type.
        /// </summary>
        public ApparatusReel Create(ApparatusReelParams parameters)
        {
            // The order must match the TumbleApparatusReel constructor: the game first, the
            // ApparatusReelParams values in the middle, and the two stored factories last.
            return new TumbleApparatusReel(_game, parameters.CellGroup, parameters.Behavior, parameters.StaticContainer, parameters.AnimContainer, parameters.CroppedAnimContainer, parameters.SymbolsSource, 
                parameters.SymbolBundles, _enumeratorFactory, _reelsEngineFactory);
        }
    }
}
