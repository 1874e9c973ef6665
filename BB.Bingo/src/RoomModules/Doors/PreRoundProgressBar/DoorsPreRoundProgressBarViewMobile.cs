/*
 * Mobile view for the pre-round progress bar. It looks up its fill bar, percent labels and toggle
 * button in the scene tree by id, writes progress into them, and switches the button to wrap or
 * unwrap states to collapse or expand. Button clicks are re-raised as the view's own Clicked
 * event, and the Collapsed flag records which state was last requested.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    public class DoorsPreRoundProgressBarViewMobile : UiControl, IDoorsPreRoundProgressBarViewMobile
    {
        private readonly ProgressBarNode _progressBarNode;
        private readonly AbstractButtonNode _button;
        /// <summary>
        /// Every node with id progress_txt receives the same percent text, so the layout can show
        /// it in more than one place.
        /// </summary>
        private readonly List<AbstractTextRendererNode> _progressTextNodes;

        /// <summary>
        /// Starts with an empty handler so Clicked can be raised without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public DoorsPreRoundProgressBarViewMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _progressBarNode = rootNode.FindById<ProgressBarNode>("progress_fill");
            _progressTextNodes = _rootNode.FindAllById<AbstractTextRendererNode>("progress_txt");

            _button = _rootNode.FindById<AbstractButtonNode>("btn");
            _button.Clicked += () => Clicked();
            // Starts collapsed; the controller reads this flag to choose the direction of the
            // first click.
            Collapsed = true;
        }

        public bool Collapsed { get; private set; }

        public void SetProgress(int value, int maxValue)
        {
            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
            foreach (var progressTextNode in _progressTextNodes)
            {
                // The same percent string goes to every label, so all copies stay identical.
                progressTextNode.SetText(MathUtils.GetDisplayPercent(value, maxValue).ToString());
            }
        }

        public Task CollapseAsync()
        {
            // The flag changes before the animation ends, so a read during the animation already
            // sees the target state.
            Collapsed = true;
            return DecorateWithDisableRackButtonAsync(() => _button.ToStateAsync("wrap"));
        }

        public Task UncollapseAsync()
        {
            Collapsed = false;
            return DecorateWithDisableRackButtonAsync(() => _button.ToStateAsync("unwrap"));
        }

        private async Task DecorateWithDisableRackButtonAsync(Func<Task> task)
        {
            // Disables the button while the state animation runs, so taps cannot start a second
            // transition. The button returns to Normal only after the task completes.
            _button.WidgetState = WidgetState.Disabled;
            await task();
            _button.WidgetState = WidgetState.Normal;
        }
    }
}
