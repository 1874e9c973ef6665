/*
 * Manages map sections between Initialize and Deinitialize. It reports city and milestone clicks
 * and section load failures through events, and offers scrolling, focus and per-city updates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Views;
using Monosyne;

namespace BB.App.Map.Sections
{
    public interface IMapSectionsManager
    {
        event Action<int, Vector2D> CityClicked;
        event Action<int> MapMilestoneClicked;
        event Action<Exception> SectionLoadFailed;

        float SectionHeight { get; }

        /// <summary>
        /// The token passed here belongs to the manager's whole initialized lifetime; Deinitialize
        /// takes no token.
        /// </summary>
        void Initialize(IMapView mapView, CancellationToken token);
        void Deinitialize();
        
        /// <summary>
        /// loadSections defaults to true, so passing false reacts to the visibility change without
        /// loading sections.
        /// </summary>
        Task OnSectionsVisibilityChangedAsync(IntRange sectionsRange, bool loadSections = true);
        
        /// <summary>
        /// The synchronous and asynchronous versions both report success as a bool.
        /// </summary>
        bool ScrollToCity(int cityId);
        Task<bool> ScrollToCityAsync(int cityId);
        
        void AddFocusToCity(int cityId);
        void RemoveFocusFromCity(int cityId);
        
        void UpdateCityAchievements(int cityId);
        void UpdateCityLabels(int cityId);
        void UpdateCityRoad(int cityId);
        void UpdateMapMilestone(int milestoneId);
        
        bool TryGetMapSectionViewByCityId(int cityId, out IMapSectionView view);
        bool TryGetMapSectionViewByMilestoneId(int milestoneId, out IMapSectionView view);

        Task ScrollAsync(float offset);
    }
}
