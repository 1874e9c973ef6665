/*
 * Keeps a dock icon's banner in step with its item's badges. UpdateView, run from the constructor
 * and from UpdateInternal, resets the banner to default and applies each badge in order, so the
 * last matching badge wins, while Event and other unmatched types leave it unchanged. A Closing
 * badge shows its remaining time and starts a cyclic GameTimer, which on each tick recomputes the
 * time left for every Closing badge. The timer is created stopped and is detached and stopped on
 * dispose.
 */
using System;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class CityDockIconWrapper : DockIconWrapperBase<RemoteResourceContentView>
    {
        private const float UpdateInterval = 1000;

        private readonly IBannerView _dockBannerView;
        private readonly GameTimer _ticker;

        public CityDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader) : base(root, item, iconComponent, remoteResourceLoader)
        {
            _dockBannerView = IconComponent.BannerView;

            // Stopped right after creation so it only ticks once UpdateView finds a Closing badge.
            _ticker = new GameTimer(UpdateInterval, root.GetFramePulse(), GameTimer.TimerMode.Cyclic);
            _ticker.Stop();
            _ticker.Elapsed += OnTickerElapsed;

            UpdateView();
        }

        public override void Appear()
        {
            base.Appear();
            IconComponent.ShowBackground();
        }

        protected override void UpdateInternal()
        {
            UpdateView();
        }

        protected override void OnDispose()
        {
            // The handler is detached before stopping so the timer no longer calls into this
            // wrapper.
            _ticker.Elapsed -= OnTickerElapsed;
            _ticker.Stop();
            base.OnDispose();
        }

        private void OnTickerElapsed()
        {
            foreach (var badge in Item.Badges)
            {
                if (badge.Type == CardInfo.BadgeType.Closing)
                {
                    SetBannerAsClosing(_dockBannerView, badge.AsClosing().Time);
                }
            }
        }

        private static void SetBannerAsClosing(IBannerView banner, DateTime endTime)
        {
            // Time left is clamped at zero, so a passed end time shows AsClosing with zero rather
            // than falling back to the default banner as an expired Sale does.
            var timeLeft = endTime > Time.Now ? endTime - Time.Now : TimeSpan.Zero;
            banner.AsClosing(timeLeft);
        }

        private void UpdateView()
        {
            _dockBannerView.AsDefault();

            foreach (var badge in Item.Badges)
            {
                switch (badge.Type)
                {
                    case CardInfo.BadgeType.New:
                    {
                        _dockBannerView.AsNew();
                        break;
                    }
                    case CardInfo.BadgeType.Elite:
                    {
                        _dockBannerView.AsElite();
                        break;
                    }
                    case CardInfo.BadgeType.Closing:
                    {
                        SetBannerAsClosing(_dockBannerView, badge.AsClosing().Time);
                        // The ticker keeps refreshing this remaining time between calls to
                        // UpdateView.
                        _ticker.Start();
                        break;
                    }
                    case CardInfo.BadgeType.Sale:
                    {
                        var timeLeft = badge.AsSale().Time - Time.Now;
                        if (timeLeft > TimeSpan.Zero)
                        {
                            _dockBannerView.AsSale(timeLeft);
                        }
                        else
                        {
                            _dockBannerView.AsDefault();
                        }
                        break;
                    }
                    case CardInfo.BadgeType.Classic:
                    {
                        _dockBannerView.AsClassic();
                        break;
                    }
                }
            }
        }
    }
}
