/*
 * Declares the parts shared by round result popups: write-only postcard path, title, header,
 * sub-header and header visibility. It also covers a tiers switcher holder to show or hide, and
 * the placement of collection components.
 */
using BB.Features.Models.Collections;
using BB.Features.RoundResults.View.Components;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.CityDisconnect.Popups.View
{
    public interface IRoundResultPopupBase
    {
        string PostcardPath { set; }
        string Title { set; }
        string HeaderText { set; }
        string SubHeaderText { set; }
        bool HeaderVisibility { set; }

        /// <summary>
        /// A collection component is added together with a CollectionSize, the same type
        /// GetCollectionPlaceholderSize turns into a Size.
        /// </summary>
        void AddCollectionComponent(ICollectionsTableRoundResultViewComponent component, CollectionSize collectionSize);
        Size GetCollectionPlaceholderSize(CollectionSize size);
        void ShowTiersSwitcherHolder();
        void HideTiersSwitcherHolder();
        ContainerNode GetCollectionPuzzlePlaceholder(int itemsCount);
    }
}
