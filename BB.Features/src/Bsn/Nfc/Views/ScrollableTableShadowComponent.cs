/*
 * Shows or hides a top line and a bottom shadow around a table based on its vertical scroll
 * offset. It subscribes to the table's Scroll event in the constructor and unsubscribes in
 * Dispose. NewFriendsCenterView also calls the two setters directly to hide both lines when a
 * notification replaces the list.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Nfc.Views
{
    public class ScrollableTableShadowComponent : IDisposable
    {
        private readonly TableNode _tableNode;
        private readonly ControlNode _topLineControl;
        private readonly ControlNode _bottomLineControl;
        private readonly float _shadowVisibilityThreshold;

        public ScrollableTableShadowComponent(TableNode tableNode, AbstractNode rootNode, float shadowVisibilityThreshold)
        {
            _tableNode = tableNode;
            _shadowVisibilityThreshold = shadowVisibilityThreshold;

            _topLineControl = rootNode.FindByIdAndVerify<ControlNode>("top_line");
            _bottomLineControl = rootNode.FindByIdAndVerify<ControlNode>("bottom_shadow");

            _tableNode.Scroll += OnScroll;
        }

        public void Dispose()
        {
            _tableNode.Scroll -= OnScroll;
        }

        public void OnScroll(Vector2D vector)
        {
            float visibleContentSize = _tableNode.ContentSize.Height;
            // The first line holds the full content height. With height 1000, 10 rows and
            // threshold 0.4, rowHeight is 100 times 0.6, which is 60.
            float rowHeight = visibleContentSize / _tableNode.DataModel.RowsCount * (1 - _shadowVisibilityThreshold);
            // Continuing that example, the top line shows once the offset reaches 60, and the
            // bottom shadow stays up while the offset is at most 1000 minus a 400 viewport minus
            // 60, which is 540.
            SetTopShadowVisibility(vector.Y >= rowHeight);
            SetBottomShadowVisibility(vector.Y <= visibleContentSize - _tableNode.ViewportSize.Height - rowHeight);
        }

        public void SetTopShadowVisibility(bool visible)
        {
            // A hide request is ignored while the line is still in "default", so "hide_line" is
            // entered only after the line has left its default state.
            if (!visible && _topLineControl.InState("default"))
            {
                return;
            }
            
            _topLineControl.ToState(visible ? "show_line" : "hide_line");
        }

        public void SetBottomShadowVisibility(bool visible)
        {
            // Same rule as the top line: no hide transition until the shadow has left "default".
            if (!visible && _bottomLineControl.InState("default"))
            {
                return;
            }
            
            _bottomLineControl.ToState(visible ? "list_shadow_show" : "list_shadow_hide");
        }
    }
}
