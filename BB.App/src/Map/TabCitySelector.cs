/*
 * Drives keyboard navigation between cities on the map. Tab moves focus forward and Shift+Tab
 * backward through cities ordered by section and then by map order, scrolling to each one. Return
 * raises CityEntered for the focused city. The map controller reports the visible section range,
 * and a Tab after the view has jumped far restarts from the first visible section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.App.Map.Sections;
using BB.UI;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.App.Map
{
    internal class TabCitySelector : ITabCitySelector
    {
        /// <summary>
        /// A Tab after the visible range's start has moved more than this many sections restarts
        /// the selection from the visible area.
        /// </summary>
        private const int MaxSectionsCountPerScreen = 3;
        
        private readonly Lazy<IReadOnlyList<int[]>> _sectionsData;
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly IMapTabSettings _mapTabSettings;
        /// <summary>
        /// A value of -1 means no city has been focused yet, and CurrentCityId must not be read
        /// then.
        /// </summary>
        private int _currentSectionIndex = -1;
        private int _currentCityIndex;
        private IntRange _currentSectionsRange;
        /// <summary>
        /// Any real range start of 0 or more is at least 13 away from -13, so the first Tab always
        /// restarts the selection.
        /// </summary>
        private IntRange _prevSectionsRange = new IntRange(-13, -10);
        
        public event Action<int> CityEntered = a => { };
        private int CurrentCityId => _sectionsData.Value[_currentSectionIndex][_currentCityIndex];

        public TabCitySelector(IMapSectionEnumerator sectionEnumerator,
            IMapSectionsManager mapSectionsManager,
            IMapTabSettings mapTabSettings)
        {
            _mapSectionsManager = mapSectionsManager;
            _mapTabSettings = mapTabSettings;
            // Lazy defers reading and sorting the sections until the first Tab or Return needs
            // them.
            _sectionsData = new Lazy<IReadOnlyList<int[]>>(() => SortSectionsData(sectionEnumerator.GetSections()));
        }

        public void Initialize(ContainerNode node)
        {
            // Only left Shift counts as the backward modifier. Tab reacts on key up and Return on
            // key down.
            if (_mapTabSettings.TabEnabled) {
                node.EventFilters
                    .Add(new KeyEventFilter(e => e.KeyCode == Keys.Tab && e.State == KeyState.Up && e.KeyModifier == KeyModifier.None,
                        () => OnTabPressedHandler(false)));
                node.EventFilters
                    .Add(new KeyEventFilter(e => e.KeyCode == Keys.Tab && e.State == KeyState.Up && e.KeyModifier == KeyModifier.LeftShift,
                        () => OnTabPressedHandler(true)));
                node.EventFilters
                    .Add(new KeyEventFilter(e => e.KeyCode == Keys.Return && e.State == KeyState.Down,
                        OnEnterPressedHandler));
            }
        }

        public void OnSectionsVisibilityChanged(IntRange sectionsRange)
        {
            _currentSectionsRange = sectionsRange;
        }

        private static IReadOnlyList<int[]> SortSectionsData(IReadOnlyList<MapSectionData> originSectionsData)
        {
            // Keeps the sections in their given order and reduces each one to its city ids sorted
            // by MapCityOrder. For example, cities ordered 2, 1 with ids 7, 5 become [5, 7].
            return originSectionsData.Select(msd => msd.Cities.OrderBy(c => c.MapCityOrder).Select(c => c.Id).ToArray()).ToList();
        }

        private void OnTabPressedHandler(bool isShiftPressed)
        {
            if (_currentSectionIndex != -1)
                _mapSectionsManager.RemoveFocusFromCity(CurrentCityId);
            // Example: focus set while the range started at 0 and the view now starts at 5. The
            // difference of 5 is more than 3, so selection restarts at section 5.
            if (Math.Abs(_prevSectionsRange.From - _currentSectionsRange.From) > MaxSectionsCountPerScreen)
                InitializeCityIndexes();
            else if (isShiftPressed)
                DecrementCityIndexes();
            else
                IncrementCityIndexes();
            _prevSectionsRange = _currentSectionsRange;
            _mapSectionsManager.ScrollToCityAsync(CurrentCityId);
            _mapSectionsManager.AddFocusToCity(CurrentCityId);
        }

        private void OnEnterPressedHandler()
        {
            if (_currentSectionIndex != -1)
                CityEntered(CurrentCityId);
        }

        private void InitializeCityIndexes()
        {
            _currentCityIndex = 0;
            _currentSectionIndex = _currentSectionsRange.From;
            // An empty first visible section is skipped once, to the next section.
            if (_sectionsData.Value[_currentSectionIndex].Length == 0)
                _currentSectionIndex++;
        }

        private void IncrementCityIndexes()
        {
            // At the last city of a section, focus moves to the next section's first city only if
            // that section has cities. At the very last city it stays put. With sections [[5, 7],
            // [9]], focus goes from 7 to 9.
            if (_currentCityIndex != _sectionsData.Value[_currentSectionIndex].Length - 1)
                _currentCityIndex++;
            else if (_currentSectionIndex != _sectionsData.Value.Count - 1 && 
                     _sectionsData.Value[_currentSectionIndex + 1].Length != 0)
            {
                _currentSectionIndex++;
                _currentCityIndex = 0;
            }
        }

        private void DecrementCityIndexes()
        {
            if (_currentCityIndex != 0)
                _currentCityIndex--;
            else if (_currentSectionIndex != 0 && _sectionsData.Value[_currentSectionIndex - 1].Length != 0)
            {
                _currentSectionIndex--;
                _currentCityIndex = _sectionsData.Value[_currentSectionIndex].Length - 1;
            }
        }
    }
}
