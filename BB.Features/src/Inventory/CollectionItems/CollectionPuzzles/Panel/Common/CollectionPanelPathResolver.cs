/*
 * Maps a puzzle slider type to the asset path of its slider object: the Big type gets the wide
 * variant, and every other value gets the standard one.
 */
namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common
{
    public class CollectionPanelPathResolver : ICollectionPanelPathResolver
    {
        private const string MainBundleId = "builtin/features/inventory/inventory";

        public string ResolveSliderViewPath(CollectionPuzzleSliderType sliderType)
        {
            return sliderType switch
            {
                CollectionPuzzleSliderType.Big => MainBundleId + "/special_buttons_puzzle_wide.object",
                _ => MainBundleId + "/special_buttons_puzzle.object"
            };
        }
    }
}
