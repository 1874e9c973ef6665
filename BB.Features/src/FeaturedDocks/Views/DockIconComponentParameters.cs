/*
 * Carries the placeholders, button and callbacks that FeaturedDockIconComponent takes in its
 * constructor, as readonly fields set once.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedDocks.Views
{
    public class DockIconComponentParameters
    {
        public readonly ContainerNode IconPlaceholder;
        public readonly System.Action ShowBackgroundAction;
        public readonly System.Action AppearAction;
        public readonly System.Action DisappearAction;
        public readonly ContainerNode BannerPlaceholder;
        public readonly AbstractButtonNode IconButton;

        /// <summary>
        /// The callback parameters are renamed as they are stored: onIconAppearBegin becomes
        /// ShowBackgroundAction, onIconAppearEnd becomes AppearAction, and onIconDisappearEnd
        /// becomes DisappearAction.
        /// </summary>
        public DockIconComponentParameters(ContainerNode iconPlaceholder, System.Action onIconAppearBegin,
            System.Action onIconAppearEnd, System.Action onIconDisappearEnd, ContainerNode bannerPlaceholder,
            AbstractButtonNode buttonNode)
        {
            IconPlaceholder = iconPlaceholder;
            ShowBackgroundAction = onIconAppearBegin;
            AppearAction = onIconAppearEnd;
            DisappearAction = onIconDisappearEnd;
            BannerPlaceholder = bannerPlaceholder;
            IconButton = buttonNode;
        }
    }
}
