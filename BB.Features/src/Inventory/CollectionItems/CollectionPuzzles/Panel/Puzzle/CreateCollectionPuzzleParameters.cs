/*
 * Carries the settings for building one city's collection puzzle: the city and puzzle number, the
 * item view models to show, and three display switches.
 */
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle
{
    public class CreateCollectionPuzzleParameters
    {
        public int CityId;
        public int PuzzleNumber;
        
        public CollectionItemViewModel[] CollectionItemViewModels;
        
        public bool ShowAmountOnPuzzle;
        public bool ShowHardToGetItemsOnPuzzle;
        public bool ShowGiftOnPuzzle;
    }
}
