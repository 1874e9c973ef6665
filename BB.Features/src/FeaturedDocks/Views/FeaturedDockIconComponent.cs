/*
 * Adapts a DockIconComponentParameters bundle to IFeaturedDockIconComponent. Appear,
 * ShowBackground and Disappear call the supplied callbacks, and icon button clicks come out as
 * IconClicked. The icon and banner nodes are placed in their own placeholders.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    public class FeaturedDockIconComponent : IFeaturedDockIconComponent
    {
        public event Action IconClicked = () => { };
        
        private readonly Action _showBackgroundAction;
        private readonly Action _appearAction;
        private readonly Action _disappearAction;

        private readonly ContainerNode _iconPlaceholder;
        private readonly ContainerNode _bannerPlaceholder;

        public FeaturedDockIconComponent(DockIconComponentParameters parameters)
        {
            _showBackgroundAction = parameters.ShowBackgroundAction;
            _appearAction = parameters.AppearAction;
            _disappearAction = parameters.DisappearAction;
            _iconPlaceholder = parameters.IconPlaceholder;
            _bannerPlaceholder = parameters.BannerPlaceholder;
            
            // The lambda reads the IconClicked event when the click happens, so handlers added
            // after construction are still called.
            parameters.IconButton.Clicked += () => { IconClicked(); };
        }
        
        public IBannerView BannerView { get; private set; }

        public IFeaturedDockIconComponent WithBannerView(IBannerView bannerView)
        {
            BannerView = bannerView;
            // Each call adds another child, while BannerView keeps only the latest one. Returning
            // this lets the call be chained after construction.
            _bannerPlaceholder.AddChild(BannerView);
            return this;
        }

        public void SetIcon(AbstractNode iconNode)
        {
            // Clearing the placeholder first keeps exactly one icon in it.
            _iconPlaceholder.RemoveAllChildren();
            _iconPlaceholder.AddChild(iconNode);
        }

        public void RemoveIcon(AbstractNode iconNode)
        {
            _iconPlaceholder.RemoveChild(iconNode);
        }

        public void Appear()
        {
            _appearAction();
        }

        public void ShowBackground()
        {
            _showBackgroundAction();
        }
        
        public void Disappear()
        {
            _disappearAction();
        }
    }
}
