/*
 * Records the index last touched in a table and offers ways to bring an item into view: an
 * animated scroll returned as a task, an immediate jump that centres the item where possible, and
 * a temporary lock on user scrolling. To locate an item that is not on screen, the code jumps
 * through the content one page at a time and scans the visible items, so these calls move
 * ContentOffset as a side effect.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Views.Components
{
    internal class ScrollTableItemComponent
    {
        private readonly TableNode _tableNode;
        private readonly AbstractNode _tableControl;

        public ScrollTableItemComponent(TableNode tableNode, AbstractNode rootNode)
        {
            _tableNode = tableNode;
            _tableNode.IndexTouch += (index) => { CurrentIndex = index; };
            _tableControl = rootNode.FindByIdAndVerify<AbstractNode>("list_container");
        }

        public Index CurrentIndex { get; private set; }

        public Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token)
        {
            var incompleteRowHeight =
                (_tableNode.ViewportSize.Height - _tableNode.RowHeight(CurrentIndex.Row));
            var templateScrollPosition = template.GetRelativePosition(_tableNode.Parent);

            // Nothing scrolls when the whole row already fits inside the viewport.
            if (ValidateRowPosition(templateScrollPosition, _tableNode.RowHeight(CurrentIndex.Row)))
            {
                return Task.CompletedTask;
            }

            // This is set up before ScrollTo, so the returned task is already waiting on
            // ScrollFinished when the scroll starts.
            var scrollToTask = TaskUtils.FromEventSafe(a => _tableNode.ScrollToBehaviour.ScrollFinished += a,
                a => _tableNode.ScrollToBehaviour.ScrollFinished -= a, token);

            var verticalOffset = _tableNode.ViewportSize.Height / 3;
            // Items below the top third of the viewport end up at its bottom, and the rest at its
            // top. With viewport 900 and row height 100 the limit is 300, so an item at 500 gets a
            // shift of −800 and the offset becomes its Y minus 800.
            var yOffset = templateScrollPosition.Y > verticalOffset
                ? (int) -incompleteRowHeight
                : 0;

            var contentOffset = new Vector2D(0, template.Position.Y + yOffset);
            _tableNode.ScrollTo(contentOffset);
            return scrollToTask;
        }

        public void ShowItemCenteredOnScreen<TItemType>(TItemType template)
            where TItemType : IScrollItem, IScrollableListComponentElement
        {
            float centerPosition = _tableNode.ViewportSize.Height / 2.0f;

            // This scan leaves ContentOffset on the last page it probed; the assignments below
            // overwrite it.
            Vector2D templateScrollPosition = this.GetElementPosition<TItemType>(template);
            bool isInRange = templateScrollPosition.Y < _tableNode.ViewportSize.Height;

            float resultOffset = isInRange
                ? templateScrollPosition.Y
                : templateScrollPosition.Y - centerPosition;

            _tableNode.ContentOffset = new Vector2D(0, resultOffset);

            // The heights are summed after the first offset is set. If those items leave empty
            // space and the item is off screen or below the middle, the table is pinned to its end
            // instead of centring. For example, with viewport 900 and an item at 1200 the first
            // offset is 750; visible items totalling 600 then make the offset content height −
            // 900, otherwise it stays 750.
            float visibleItemsHeight = 0;
            _tableNode.CurrentVisibleItems
                .ForEach(x => visibleItemsHeight += x.ScrollItem.ItemSize.Height);

            var hasSpaceToShowTable = _tableNode.ViewportSize.Height - visibleItemsHeight > 0;
            _tableNode.ContentOffset = hasSpaceToShowTable && (isInRange == false || templateScrollPosition.Y >= centerPosition)
                ? new Vector2D(0, _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height)
                : new Vector2D(0, templateScrollPosition.Y - centerPosition);
        }

        private Vector2D GetElementPosition<TItemType>(IScrollItem template)
            where TItemType : IScrollableListComponentElement
        {
            // Probes from the last page upward, one viewport height per step, while the offset
            // stays above −viewport height. Content 3000 with viewport 900 probes offsets 2100,
            // 1200, 300 and −600. Only a Y above 0 counts as found; otherwise the last probe's
            // result is returned.
            var maxOffset = _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height;

            _tableNode.ContentOffset = new Vector2D(0, maxOffset);

            var position = Vector2D.Zero;
            while (_tableNode.ContentOffset.Y > -_tableNode.ViewportSize.Height)
            {
                position = this.GetElementPositionOnScreen<TItemType>(template);

                if (position.Y > 0)
                {
                    return position;
                }

                _tableNode.ContentOffset = new Vector2D(0, _tableNode.ContentOffset.Y - _tableNode.ViewportSize.Height);
            }

            return position;
        }

        private Vector2D GetElementPositionOnScreen<TItemType>(IScrollItem template)
            where TItemType : IScrollableListComponentElement
        {
            foreach (var item in _tableNode.CurrentVisibleItems)
            {
                // An item matches only if it has the given type and is the template itself by ==.
                if (item.ScrollItem is TItemType && item.ScrollItem == template)
                {
                    return ((IScrollableListComponentElement) item.ScrollItem).Position;
                }
            }

            return Vector2D.Zero;
        }

        public IDisposable DisableScroll()
        {
            // The cancelled scroll is not resumed. Disposing any returned handle re-enables events
            // and the bar, even if another handle is still held.
            _tableNode.ScrollBehaviour.Cancel();

            _tableControl.BlockEvents = true;
            _tableNode.VerticalBar.Disabled = true;

            return new DisposableSource(() =>
            {
                _tableControl.BlockEvents = false;
                _tableNode.VerticalBar.Disabled = false;
            });
        }

        private bool ValidateRowPosition(Vector2D templatePosition, int incompleteRowHeight)
        {
            var topIsVisible = templatePosition.Y >= 0;
            var bottomIsVisible = templatePosition.Y + incompleteRowHeight < _tableNode.ViewportSize.Height;
            return topIsVisible && bottomIsVisible;
        }
    }
}
