/*
 * Builds collect animators that share the injected widget animators and event aggregator.
 */
using BB.Features.Facelift;

namespace BB.Features.MapMilestones.Animators {
    public class CollectObjectiveRewardsAnimatorFactory : ICollectObjectiveRewardsAnimatorFactory {
        private readonly IObjectiveWidgetAnimator[] _objectiveWidgetAnimators;
        private readonly MapMilestoneEventAggregator _eventAggregator;
        private readonly IFaceliftSettings _faceliftSettings;

        public CollectObjectiveRewardsAnimatorFactory(IObjectiveWidgetAnimator[] objectiveWidgetAnimators,
            MapMilestoneEventAggregator eventAggregator, IFaceliftSettings faceliftSettings) {
            _objectiveWidgetAnimators = objectiveWidgetAnimators;
            _eventAggregator = eventAggregator;
            _faceliftSettings = faceliftSettings;
        }

        public ICollectObjectiveRewardsAnimator Create() {
            // The facelift setting is read on every Create call. When the feature is active, an
            // empty animator array is passed in, so no reward flights play. Explosions, box
            // opening and completion animations still run.
            return new CollectObjectiveRewardsAnimator(_faceliftSettings.IsFeatureActive 
                ? System.Array.Empty<IObjectiveWidgetAnimator>() : _objectiveWidgetAnimators, _eventAggregator);
        }
    }
}
