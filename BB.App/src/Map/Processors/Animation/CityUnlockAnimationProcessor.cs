/*
 * Plays city unlock animations on the map, in order. For each unlocked city it runs the subclass's
 * unlock animation, releases the city's locked label data and refreshes its labels. If a milestone
 * reward exists for that city, it then shows and releases that milestone. Cancellation stops
 * further animations but still releases labels for the remaining cities and every milestone entry.
 */
using System.Collections.Generic;
using System.Linq;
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
    public abstract class CityUnlockAnimationProcessor : IUnlockAnimationProcessor
    {
        private readonly IMapCitiesProgressAnimator _animator;
        private readonly ILockedLabelsManager _lockedLabelsManager;
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly IMapMilestoneViewModelProvider _mapMilestoneViewModelProvider;

        protected CityUnlockAnimationProcessor(IMapCitiesProgressAnimator animator,
            ILockedLabelsManager lockedLabelsManager, 
            IMapSectionsManager mapSectionsManager,
            IMapMilestoneViewModelProvider mapMilestoneViewModelProvider)
        {
            _animator = animator;
            _lockedLabelsManager = lockedLabelsManager;
            _mapSectionsManager = mapSectionsManager;
            _mapMilestoneViewModelProvider = mapMilestoneViewModelProvider;
        }

        public async Task ProcessAnimationAsync(IReadOnlyList<AnimationData> animationData,
            CancellationToken stopToken)
        {
            // Lazy sequence of the city ids from UnlockCity entries, walked once through the
            // enumerator below.
            var cities = animationData
                .Where(m => m.RewardType == RewardType.UnlockCity)
                .Select(m => m.CityId);

            // An explicit enumerator lets the second loop resume after a break with the cities not
            // yet animated.
            using (var citiesEnumerator = cities.GetEnumerator())
            {
                while (citiesEnumerator.MoveNext())
                {
                    int cityId = citiesEnumerator.Current;
                    await AnimateCityUnlockAsync(cityId, stopToken);
                    // Runs even when the animation was cancelled, so the city just animated always
                    // gets its labels released.
                    ReleaseAndUpdateLabels(cityId);
                
                    if (stopToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // Only the first milestone entry for this city is shown. Example: entries
                    // (city 5, milestone 2) and (city 5, milestone 9) show only milestone 2 here.
                    var mileStoneData = animationData.FirstOrDefault(m => m.CityId == cityId && m.RewardType == RewardType.MapMilestone);
                    if (mileStoneData != null)
                    {
                        int milestoneId = mileStoneData.MilestoneId;
                        await _animator.ShowMilestoneUnlockedAsync(milestoneId, cityId, stopToken);
                        _mapMilestoneViewModelProvider.Release(milestoneId);

                        if (stopToken.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }

                // Reached with items left only after a break. Example: cities 3, 5, 7 with
                // cancellation during 5's animation: 3 and 5 are processed above, and 7 only has
                // its labels released here.
                while (citiesEnumerator.MoveNext())
                {
                    ReleaseAndUpdateLabels(citiesEnumerator.Current);
                }
            }
            
            // Every MapMilestone entry is released here, whether or not the loop above showed and
            // released it.
            var mileStoneDataRewards = animationData
                .Where(m => m.RewardType == RewardType.MapMilestone)
                .Select(m => m.MilestoneId);

            foreach (int milestoneId in mileStoneDataRewards)
            {
                _mapMilestoneViewModelProvider.Release(milestoneId);
            }
        }

        /// <summary>
        /// Subclass hook that plays the unlock animation for one city; the base handles labels and
        /// milestones around it.
        /// </summary>
        protected abstract Task AnimateCityUnlockAsync(int cityId, CancellationToken stopToken);

        private void ReleaseAndUpdateLabels(int cityId)
        {
            _lockedLabelsManager.ReleaseLabelData(cityId);
            _mapSectionsManager.UpdateCityLabels(cityId);
        }
    }
}
