/*
 * Collection items tab view and the foreground type enum it uses. The view is a collection items
 * table that also reacts to city level changes. It exposes its width and height, placeholders for
 * rewards and the completion view, a reward size and a back button event. Each With method returns
 * ICollectionItemsTabView, so configuration calls can be chained.
 */
namespace BB.Features.Inventory.CollectionItems.Views
{
    using BB.Features.Models.Collections;
    using Monosyne.Scene.V3;

    public enum CollectionItemForegroundType
    {
        ByCollectionStatus,
        ForeverBlack,
        ForeverColored,
        IfIsSeenByUser,
        Final,
        Common,
    }

    public interface ICollectionItemsTabView : ICollectionItemsTableView, INotifyCityLevelChanged
    {
        event System.Action BackButtonClicked;
        int Width { get; }
        int Height { get; }

        ContainerNode RewardsPlaceholder { get; }
        ContainerNode CompletionViewPlaceholder { get; }

        Monosyne.Size RewardSize { get; }

        ICollectionItemsTabView WithSize(CollectionSize size);
        ICollectionItemsTabView WithCityName(string cityName);
        ICollectionItemsTabView WithSubheaderState(SubheaderState state);
        ICollectionItemsTabView WithStarsProgress(BB.Assets.IContentView contentView);
    }
}
