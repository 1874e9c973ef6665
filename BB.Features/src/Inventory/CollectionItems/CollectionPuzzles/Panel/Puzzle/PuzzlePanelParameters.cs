/*
 * Bundles what PuzzlePanel needs at construction: the city id, the tier list from which one puzzle
 * component is built per tier, and the container settings passed to every component.
 */
using System.Collections.Generic;
using BB.Features.City.Tiers;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle
{
    public class PuzzlePanelParameters
    {
        public readonly int CityId;
        public readonly IReadOnlyList<ITier> Tiers;
        public readonly PuzzleContainerParameters PuzzleParameters;
        
        public PuzzlePanelParameters(
            int cityId,
            IReadOnlyList<ITier> tiers,
            PuzzleContainerParameters puzzleParameters)
        {
            CityId = cityId;
            Tiers = tiers;
            PuzzleParameters = puzzleParameters;
        }
    }
}
