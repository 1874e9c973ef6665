/*
 * Sums the amounts of every animation entry for the constructor's city, whatever the reward type,
 * and plays the stars progress animation with that total. It then releases the city's label data
 * and refreshes its labels and achievements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Sections;
using BB.Features.Stars.Models;

namespace BB.App.Map.Processors.Animation
{
    public class StarsAnimationProcessor : IUnlockAnimationProcessor
    {
        private readonly int _cityId;
        private readonly IMapCitiesProgressAnimator _animator;
        private readonly ILockedLabelsManager _lockedLabelsManager;
        private readonly IMapSectionsManager _mapSectionsManager;

        public StarsAnimationProcessor(int cityId,
            IMapCitiesProgressAnimator animator, 
            ILockedLabelsManager lockedLabelsManager, 
            IMapSectionsManager mapSectionsManager)
        {
            _cityId = cityId;
            _animator = animator;
            _lockedLabelsManager = lockedLabelsManager;
            _mapSectionsManager = mapSectionsManager;
        }

        public async Task ProcessAnimationAsync(IReadOnlyList<AnimationData> animationData, CancellationToken stopToken)
        {
            // Example: entries (city 4, amount 2), (city 4, amount 3) and (city 6, amount 5) with
            // _cityId 4 give 5. With no matching entries the total is 0 and the animation call
            // still runs.
            long totalStarsAmount = animationData
                .Where(m => m.CityId == _cityId)
                .Sum(m => m.Amount);

            await _animator.ShowStarsProgressAsync(_cityId, totalStarsAmount, stopToken);

            // Label data is released and the view refreshed whether or not the animation was
            // cancelled.
            _lockedLabelsManager.ReleaseLabelData(_cityId);
            _mapSectionsManager.UpdateCityLabels(_cityId);
            _mapSectionsManager.UpdateCityAchievements(_cityId);
        }
    }
}
