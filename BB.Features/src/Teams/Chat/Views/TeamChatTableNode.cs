/*
 * A table node for the chat list that sizes its viewport and touch area to a container, attaches a
 * vertical scroll bar, and fills rows and columns. After each content update it recomputes
 * ContentHeight, which is the content height without the top padding set through SetTopPadding.
 */
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatTableNode : TableNode
    {
        private int _contentPadding;
        public int ContentHeight { get; private set; }

        public TeamChatTableNode(Game game, IFramePulse framePulse, IDataViewBinding binding, AbstractNode tableContainer,
            AbstractScrollBarNode scrollBar) : base(game, binding, 0)
        {
            ViewportSize = tableContainer.BoundingRect.Size();
            TouchableArea = tableContainer.BoundingRect;
            DefaultColumnResizeMode = Monosyne.Utils.ResizeMode.FILL;
            DefaultRowResizeMode = Monosyne.Utils.ResizeMode.FILL;
            VerticalBar = scrollBar;
            SizeMode = SizeMode.DEFAULT;
            var scrollToBehavior = new InterpolateScrollToBehavior(framePulse) {Action = {DurationInMilliseconds = 0}};
            ScrollToBehaviour = scrollToBehavior;
        }

        /// <summary>
        /// Only the top padding is set; the other three arguments to SetPadding are 0.
        /// </summary>
        public void SetTopPadding(int top = 0)
        {
            _contentPadding = top;
            SetPadding(top, 0, 0, 0);
        }

        protected override void EndUpdateContent()
        {
            base.EndUpdateContent();
            UpdateContentSize();
        }

        private void UpdateContentSize()
        {
            // The top padding is subtracted so only the rows count; for example, a content view
            // 900 high with padding 40 gives a ContentHeight of 860.
            var contentHeight = ContentView.BoundingRect.Height - _contentPadding;
            if (ContentHeight != contentHeight)
            {
                ContentHeight = contentHeight;
            }
        }
    }
}
