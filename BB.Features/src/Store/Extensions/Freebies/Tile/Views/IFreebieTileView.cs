/*
 * Store tile view for a freebie. CollectFreebieClicked passes the tile itself, so one handler can
 * tell many tiles apart. The tile switches between showing the freebie and showing a countdown
 * timer. It exposes the size of the styled reward placeholder and a node for the collect reward.
 */
using BB.Assets;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Store.Extensions.Freebies.Tile.Views
{
    internal interface IFreebieTileView : ITileView, IContentViewWithOverriddenSize
    {
        event Action<IFreebieTileView> CollectFreebieClicked;

        Size StyleUiRewardPlaceholderSize { get; }
        ContainerNode CollectRewardPlaceholder { get; }

        void SetTileViewModel(TileViewModel viewModel);
        void SetStyledUiRewardView(IContentView styleUiReward);
        void ShowFreebie();
        void ShowTimer(TimeSpan interval);
        void ShowTimerFromFreebie(TimeSpan interval);
    }
}
