/*
 * Creates and registers one remote resource bundle per trivia question image, identified as
 * trivia/{id} and downloaded from the URI that ITriviaUriResolver gives for that id.
 * RegisterByQuestionImageId is the entry point: it builds a bundle only when the repository does
 * not already hold one with that id.
 */
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using RemoteResources;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaRemoteResoucesBundlesHelper : ITriviaRemoteResoucesBundlesBuilder, 
        ITriviaRemoteResoucesBundlesIdsProvider, 
        ITriviaRemoteResoucesBundlesContainer
    {
        private readonly ITriviaUriResolver _triviaUriResolver;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;

        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;

        public TriviaRemoteResoucesBundlesHelper(ITriviaUriResolver triviaUriResolver, 
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IRemoteResourceDownloadQueue downloadQueue, IRemoteResourceSynchronizationContext synchronizationContext)
        {
            _triviaUriResolver = triviaUriResolver;
            _bundleRepository = bundleRepository;

            _downloadQueue = downloadQueue;
            _synchronizationContext = synchronizationContext;
        }

        public RemoteResourceBundle<string, RemoteResourcePackage> BuildQuestionImageBundleId(int id)
        {
            string bundleId = GetQuestionImageBundleId(id);
            string assetUri = _triviaUriResolver.ResolveQuestionImageAssetUri(id);

            // The URI callback ignores its arguments and always returns the single resolved
            // package URI; the second callback passes its value through unchanged.
            var builder = new RemoteResourceBundleBuilder(bundleId, 
                (p, v, n) => assetUri, (x) => x);

            // The bundle holds one package whose id equals the bundle id.
            return builder.WithPackage(bundleId, "none").Build();
        }

        public void RegisterByQuestionImageId(int id)
        {
            // The lookup and insert run inside the synchronization context's resource scope, which
            // is disposed when the block ends.
            using (_synchronizationContext.CreateResources())
            {
                string bundleId = GetQuestionImageBundleId(id);

                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);
                // Registering the same id again finds the existing bundle and adds nothing.
                if(bundle == null)
                {
                    bundle = BuildQuestionImageBundleId(id);
                    _bundleRepository.AddBundles(bundle);
                }
            }
        }

        public string GetQuestionImageBundleId(int id)
        {
            string bundleId = $"trivia/{id}";
            return bundleId;
        }
    }
}
