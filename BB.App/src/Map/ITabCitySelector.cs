/*
 * Initialize takes the container node, visibility changes arrive as a section range, and
 * CityEntered reports the entered city's id.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.App.Map
{
    public interface ITabCitySelector
    {
        event Action<int> CityEntered;

        void Initialize(ContainerNode node);

        void OnSectionsVisibilityChanged(IntRange sectionsRange);
    }
}
