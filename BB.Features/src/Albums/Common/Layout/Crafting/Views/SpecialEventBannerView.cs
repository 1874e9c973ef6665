/*
 * Wraps a banner scene node and finds its title, description and timer text nodes and a
 * placeholder container by id. Property setters write the texts and switch the node state. One
 * featured content view at a time can be faded into the placeholder, with scaling, and later
 * removed.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public class SpecialEventBannerView : ISpecialEventBannerView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _bannerNode;

        private readonly AbstractTextRendererNode _title;
        private readonly AbstractTextRendererNode _description;
        private readonly AbstractTextRendererNode _timer;
        private readonly ContainerNode _bannnerPlaceholder;

        private IContentView _featuredBanner;

        public SpecialEventBannerView(ControlNode bannerNode)
        {
            _bannerNode = bannerNode;

            _title = bannerNode.FindById<AbstractTextRendererNode>("txt_title");
            _description = bannerNode.FindById<AbstractTextRendererNode>("tf_description");
            _timer = bannerNode.FindById<AbstractTextRendererNode>("tf_timer");
            _bannnerPlaceholder = bannerNode.FindById<ContainerNode>("fs_placeholder");
        }

        public Monosyne.IFramePulse FramePulse => _bannerNode.FramePulse;

        public BannerViewType BannerView
        {
            set
            {
                // Regular maps to the "show" state and Special to "campaign". Any other value maps
                // to "hide".
                switch (value)
                {
                    case BannerViewType.Regular:
                        _bannerNode.ToState("show");
                        break;
                    case BannerViewType.Special:
                        _bannerNode.ToState("campaign");
                        break;
                    default:
                        _bannerNode.ToState("hide");
                        break;
                }
            }
        }

        public bool TimerVisible
        {
            set => _timer.Visible = value;
        }

        public string TimerText
        {
            set => _timer.SetText(value);
        }

        public string Title
        {
            set => _title.SetText(value);
        }

        public string Description
        {
            set => _description.SetText(value);
        }

        public void SetSpecialBanner(IContentView contentView)
        {
            // Only one featured banner can be held at a time, so a second call without
            // RemoveSpecialBanner in between throws.
            if (_featuredBanner != null)
            {
                throw new System.InvalidOperationException("Special banner already set");
            }

            // The fade animator uses the banner's frame pulse and is started before the content is
            // added.
            contentView.Content.AddFadeAnimator(_bannerNode.FramePulse).Start();

            _featuredBanner = contentView;
            _bannnerPlaceholder.AddWithScaling(_featuredBanner);
        }

        public void RemoveSpecialBanner()
        {
            // Does nothing when no banner is set, so it can be called repeatedly.
            if (_featuredBanner != null)
            {
                _bannnerPlaceholder.RemoveChild(_featuredBanner);
                _featuredBanner = null;
            }
        }
    }
}
