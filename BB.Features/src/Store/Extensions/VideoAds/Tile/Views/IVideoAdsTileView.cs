/*
 * Store tile view for video ads. Its watch-click and timer-elapsed events pass the tile itself, so
 * one handler can serve several tiles. It shows either the video advert state or a timer, displays
 * a boost reward and lets callers disable or enable its collect button. It also exposes a
 * placeholder node for a tutorial tooltip.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Store.Extensions.VideoAds.Tile.Views
{
    internal interface IVideoAdsTileView : ITileView, IContentViewWithOverriddenSize
    {
        event Action<IVideoAdsTileView> WatchButtonClicked;
        event Action<IVideoAdsTileView> TimerElapsed;
        
        ContainerNode TutorialTooltipPlaceholder { get; }
        
        void SetTileViewModel(TileViewModel viewModel);
        void SetBoostReward(RewardModel reward);
        void ShowVideoAdvert();
        void ShowTimer(TimeSpan interval);
        void ShowTimerFromVideoAdvert(TimeSpan interval);
        void DisableCollectButton();
        void EnableCollectButton();
    }
}
