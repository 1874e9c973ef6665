/*
 * Runs a check-updates response through the album, game-feature and featured-dock processors, in
 * that order. All three receive the same response object, and the constructor supplies them. The
 * order is fixed in Process, so anything one processor leaves on the shared response is visible to
 * the processors after it.
 */
using BB.Features.Albums.Common;
using BB.Features.Communication.User.Model;
using BB.Features.FeaturedDocks;
using BB.Features.GameFeature;

namespace BB.Features.Communication.OrderedCheckUpdates
{
    public class OrderedCheckUpdatesResponseProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly IFeaturedDocksUpdatesResponseProcessor _featuredDocksUpdatesResponseProcessor;
        private readonly IAlbumCheckUpdatesResponseProcessor _albumFacade;
        private readonly IGameFeatureCheckUpdatesProcessor _gameFeatureCheckUpdatesProcessor;

        public OrderedCheckUpdatesResponseProcessor(
            IFeaturedDocksUpdatesResponseProcessor featuredDocksUpdatesResponseProcessor,
            IAlbumCheckUpdatesResponseProcessor albumFacade,
            IGameFeatureCheckUpdatesProcessor gameFeatureCheckUpdatesProcessor)
        {
            _featuredDocksUpdatesResponseProcessor = featuredDocksUpdatesResponseProcessor;
            _albumFacade = albumFacade;
            _gameFeatureCheckUpdatesProcessor = gameFeatureCheckUpdatesProcessor;
        }

        /// <summary>
        /// No call is guarded, so an exception thrown by an earlier processor stops the later ones
        /// from seeing the response at all.
        /// </summary>
        public void Process(CheckUpdatesResponse response)
        {
            _albumFacade.Process(response);
            _gameFeatureCheckUpdatesProcessor.Process(response);
            _featuredDocksUpdatesResponseProcessor.Process(response);
        }
    }
}
