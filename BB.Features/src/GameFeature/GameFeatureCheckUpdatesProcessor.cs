/*
 * Forwards the game feature section of a check-updates response to each registered processor in
 * array order. A null response, null city modules or a missing game feature section is ignored, so
 * processors only receive a non-null section.
 */
using BB.Features.Communication.User.Model;

namespace BB.Features.GameFeature
{
    public class GameFeatureCheckUpdatesProcessor : IGameFeatureCheckUpdatesProcessor
    {
        private readonly IGameFeatureProcessor[] _gameFeatureProcessors;

        public GameFeatureCheckUpdatesProcessor(IGameFeatureProcessor[] gameFeatureProcessors)
        {
            _gameFeatureProcessors = gameFeatureProcessors;
        }

        public void Process(CheckUpdatesResponse response)
        {
            if (response?.city_modules?.game_feature != null)
            {
                foreach (var dtoProcessor in _gameFeatureProcessors)
                {
                    dtoProcessor.Process(response.city_modules.game_feature);
                }
            }
        }
    }
}
