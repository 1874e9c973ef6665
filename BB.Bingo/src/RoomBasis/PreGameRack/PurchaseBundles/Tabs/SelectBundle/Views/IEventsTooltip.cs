/*
 * Declares a tooltip content view that shows event info at a given node, exposes its event detail
 * views and raises TooltipHid when it hides.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using System;

    using BB.Assets;
    using BB.Features.Badges;
    using BB.Features.Badges.Views;
    using BB.UI.Controls;

    using ContentSystem.Scenes;

    using Monosyne.Scene.V3;

    internal interface IEventsTooltip : ITooltip, IContentView, IDisposableOwner {
        event Action TooltipHid;

        EventDetailsView[] EventItems { get; }

        void ShowWithEventInfo(ContainerNode node, EventsInfoModel model);
    }
}
