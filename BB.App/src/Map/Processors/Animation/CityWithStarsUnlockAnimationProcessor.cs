/*
 * Base unlock processing that plays the city unlock animation through ShowCityUnlockedAsync. It
 * keeps its own reference to the animator because the base class holds its copy privately.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Sections;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;
using BB.Features.Stars.Models;
using Core.Utils;

namespace BB.App.Map.Processors.Animation
{
    public class CityWithStarsUnlockAnimationProcessor : CityUnlockAnimationProcessor
    {
        private readonly IMapCitiesProgressAnimator _animator;

        public CityWithStarsUnlockAnimationProcessor(IMapCitiesProgressAnimator animator,
            ILockedLabelsManager lockedLabelsManager, 
            IMapSectionsManager mapSectionsManager,
            IMapMilestoneViewModelProvider mapMilestoneViewModelProvider)
            : base(animator, lockedLabelsManager, mapSectionsManager, mapMilestoneViewModelProvider)
        {
            _animator = animator;
        }

        /// <summary>
        /// Called by the base class once per unlocked city, before that city's labels are released.
        /// </summary>
        protected override Task AnimateCityUnlockAsync(int cityId, CancellationToken stopToken)
        {
            return _animator.ShowCityUnlockedAsync(cityId, stopToken);
        }
    }
}
