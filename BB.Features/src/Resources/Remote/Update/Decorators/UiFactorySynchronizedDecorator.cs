/*
 * Wraps a UI factory so that every view is created inside a resource-creation section of the
 * synchronization context. The view's resource is then claimed in the usage manager. Each created
 * view receives an ownership disposable that unclaims the same key, so the claim lasts as long as
 * the view holds that ownership. Views created without a path get their path from the scene
 * metadata resolver for the view type.
 */
using BB.Assets;
using Core.Utils;

namespace BB.Features.Resources.Remote.Update.Decorators
{
    /// <inheritdoc cref="IUiFactory" />
    internal class UiFactorySynchronizedDecorator : IUiFactory
    {
        #region Data

        private readonly IUiFactory _uiFactory;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;
        private readonly IRemoteResourceUsageManager _usageManager;
        private readonly IUiControlSceneMetadataResolver _sceneMetadataResolver;

        #endregion

        #region Ctor

        public UiFactorySynchronizedDecorator(
            IUiFactory uiFactory,
            IRemoteResourceSynchronizationContext synchronizationContext,
            IRemoteResourceUsageManager usageManager,
            IUiControlSceneMetadataResolver sceneMetadataResolver)
        {
            _uiFactory = uiFactory;
            _synchronizationContext = synchronizationContext;
            _usageManager = usageManager;
            _sceneMetadataResolver = sceneMetadataResolver;
        }

        #endregion

        #region Interface

        /// <inheritdoc />
        public TView Create<TView>(bool initialize = true) where TView : IContentView
        {
            // The using block covers both the factory call and the claim, so the section ends only
            // after the resource is recorded as in use. It also ends if the factory throws.
            using (_synchronizationContext.CreateResources())
            {
                var result = _uiFactory.Create<TView>(initialize);
                ClaimResource(result);
                return result;
            }
        }

        /// <inheritdoc />
        public TView Create<TView>(string path, bool initialize = true) where TView : IContentView
        {
            using (_synchronizationContext.CreateResources())
            {
                var view = _uiFactory.Create<TView>(path, initialize);
                ClaimResource(view, path);
                return view;
            }
        }

        /// <inheritdoc />
        public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView
        {
            using (_synchronizationContext.CreateResources())
            {
                var hasCreated = _uiFactory.TryCreate(out view, initialize);
                // Only a created view is claimed. On failure nothing is claimed, and view holds
                // whatever the inner factory assigned.
                if (hasCreated) ClaimResource(view);
                return hasCreated;
            }
        }

        /// <inheritdoc />
        public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView
        {
            using (_synchronizationContext.CreateResources())
            {
                var hasCreated = _uiFactory.TryCreate(path, out view, initialize);
                if (hasCreated) ClaimResource(view, path);
                return hasCreated;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The path is resolved from the scene metadata for the generic TView, not from the runtime
        /// type of the returned view.
        /// </summary>
        private void ClaimResource<TView>(TView view) where TView : IContentView =>
            ClaimResource(view, GetResourcePathByType<TView>());

        private void ClaimResource<TView>(TView view, string path) where TView : IContentView
        {
            // Claims are keyed by the content node key derived from the path, not by the raw path.
            var resourcePath = ResourceMetadataUtils.GetContentNodeKey(path);
            _usageManager.Claim(resourcePath);
            // The lambda captures resourcePath, so disposing the ownership unclaims exactly the
            // key claimed above. Each created view adds one claim and one matching release.
            view.AddOwnership(new Disposable(() => _usageManager.Unclaim(resourcePath)));
        }

        /// <summary>
        /// Only the Path of the resolved metadata is used.
        /// </summary>
        private string GetResourcePathByType<TView>() => _sceneMetadataResolver.Resolve(typeof(TView)).Path;

        #endregion
    }
}
