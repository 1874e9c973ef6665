/*
 * Base unlock processing that plays the collection-items-progression city unlock animation. It
 * keeps its own animator reference because the base class field is private.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Sections;
using BB.Features.MapMilestones.Models;

namespace BB.App.Map.Processors.Animation
{
    public class CollectionItemsProgressionCityUnlockAnimationProcessor : CityUnlockAnimationProcessor
    {
        private readonly IMapCitiesProgressAnimator _animator;

        public CollectionItemsProgressionCityUnlockAnimationProcessor(IMapCitiesProgressAnimator animator,
            ILockedLabelsManager lockedLabelsManager, 
            IMapSectionsManager mapSectionsManager,
            IMapMilestoneViewModelProvider mapMilestoneViewModelProvider)
            : base(animator, lockedLabelsManager, mapSectionsManager, mapMilestoneViewModelProvider)
        {
            _animator = animator;
        }

        /// <summary>
        /// Called by the base class once per unlocked city.
        /// </summary>
        protected override Task AnimateCityUnlockAsync(int cityId, CancellationToken stopToken)
        {
            return _animator.ShowCollectionItemsProgressionCityUnlockedAsync(cityId, stopToken);
        }
    }
}
