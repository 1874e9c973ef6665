/*
 * A table whose viewport and touch area both take the container's bounds. Rows and columns use fit
 * resizing, the supplied scrollbar serves as the vertical bar, and the size matches the visible
 * items. Scroll-to requests use an interpolating behaviour driven by the frame pulse, with its
 * duration set to zero.
 */
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;


namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendCenterTableNode : TableNode
    {
        public NewFriendCenterTableNode(Game game, IFramePulse framePulse, IDataViewBinding binding, AbstractNode tableContainer, AbstractScrollBarNode scrollBar) 
            : base(game, binding)
        {
            ViewportSize = tableContainer.BoundingRect.Size();
            TouchableArea = tableContainer.BoundingRect;
            DefaultColumnResizeMode = ResizeMode.Fit;
            DefaultRowResizeMode = ResizeMode.Fit;
            VerticalBar = scrollBar;
            SizeMode = SizeMode.MatchVisibleItems;
            InterpolateScrollToBehavior interpolateScrollToBehavior = new InterpolateScrollToBehavior(framePulse);
            // A duration of 0 ms gives the interpolation no time span, so a scroll-to request
            // reaches its target without a visible animation.
            interpolateScrollToBehavior.Action.DurationInMilliseconds = 0f;
            ScrollToBehaviour = interpolateScrollToBehavior;
        }
    }
}
