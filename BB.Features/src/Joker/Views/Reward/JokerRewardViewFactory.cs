/*
 * Creates joker reward icon views. It first resolves the icon path for the feature and
 * destination. It then takes a new container view from the factory, gives it the requested size
 * and points it at that path.
 */
using System;
using BB.Assets;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Joker.Views.Reward
{
    internal class JokerRewardViewFactory : IJokerRewardViewFactory
    {
        private readonly Func<IJokerRewardContainerView> _viewFactory;
        private readonly Func<JokerFeatureInfo, IJokerPathResolver> _pathResolverFactory;

        public JokerRewardViewFactory(Func<IJokerRewardContainerView> viewFactory, Func<JokerFeatureInfo, IJokerPathResolver> pathResolverFactory)
        {
            _viewFactory = viewFactory;
            _pathResolverFactory = pathResolverFactory;
        }

        /// <summary>
        /// With the default destination the icon is "scene.object". A non-Album feature type throws
        /// in the resolver before any view is created.
        /// </summary>
        public IContentView Create(int featureId, JokerFeatureType featureType, Size size, RewardDestination destination = RewardDestination.Default)
        {
            string path = _pathResolverFactory(new JokerFeatureInfo(featureId, featureType)).GetRewardIconPath(destination);
            return _viewFactory().WithSize(size).WithPath(path);
        }
    }
}
