/*
 * Tutorial tooltip placed at a world position that tells the user about joining a friend in a
 * city, with an awaitable show. SetTooltipData writes the formatted text and chooses left or right
 * placement. ShowAndWaitAsync shows the tooltip, plays "show" and finishes when the state returns
 * to "none" or when the tooltip is hidden. Both paths complete the same TaskCompletionSource with
 * TrySetResult, so whichever comes first ends the wait and the other does nothing.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Views;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterJoinTutorialTooltip : Tooltip, INewFriendsCenterJoinTutorialTooltip
    {
        private readonly ContainerNode _boundsContainer;
        private readonly IControlComponentHolder _positionControl;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly AbstractTextRendererNode _textNode;

        private readonly string _textFormat;
        private readonly int _userNameMaxLength;
        private readonly int _roomNameMaxLength;

        private bool _isShown;
        private TaskCompletionSource<Unit> _completionSource;

        public NewFriendsCenterJoinTutorialTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _boundsContainer = _rootNode.FindByIdAndVerify<ContainerNode>("join_btn_tooltip_bounds");
            _positionControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("join_tooltip_position");
            _tooltipStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("join_tooltip_state");
            _textNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tutorial_join_txt");

            // The format and both length limits are read once here into readonly fields from the
            // "tutorial_join_tooltip" entry.
            var config = LoadConfig<Config>("tutorial_join_tooltip");
            _textFormat = config.joinTooltipMsg;
            _userNameMaxLength = config.userNameMaxLength;
            _roomNameMaxLength = config.roomNameMaxLength;
        }

        protected override Rectangle GetBoundingRect()
        {
            return _boundsContainer.BoundingRect;
        }

        protected override Vector2D HandleOffset(Vector2D offset)
        {
            // Any requested offset is discarded.
            return Vector2D.Zero;
        }

        protected override void OnShow()
        {
            base.OnShow();
            _isShown = true;
        }

        protected override void OnHide()
        {
            // Completes the pending wait before base.OnHide runs, and only when the tooltip was
            // shown, so a repeated hide does nothing.
            if (_isShown)
            {
                _completionSource?.TrySetResult(Unit.Nothing);
                _isShown = false;
            }
            base.OnHide();
        }

        public void SetTooltipData(string userName, string cityName, AnimationDirection direction)
        {
            // A null name becomes an empty string, so the format never receives null.
            userName = userName?.TrimTextEllipsis(_userNameMaxLength) ?? string.Empty;
            cityName = cityName?.TrimTextEllipsis(_roomNameMaxLength) ?? string.Empty;
            
            // Placeholder 0 takes the trimmed user name and placeholder 1 the trimmed city name.
            _textNode.SetText(string.Format(_textFormat, userName, cityName));

            // The text is already set when the direction is checked, so an unknown direction
            // throws after the label has changed.
            switch (direction)
            {
                case AnimationDirection.Left:
                    _positionControl.ToState("left");
                    break;
                case AnimationDirection.Right:
                    _positionControl.ToState("right");
                    break;
                default:
                    throw new ArgumentOutOfRangeException("direction", direction, null);
            }
        }

        public async Task ShowAndWaitAsync(ContainerNode node, Vector2D position)
        {
            // Each call gets a new completion source, and hide or animation end completes only
            // this latest one.
            _completionSource = new TaskCompletionSource<Unit>();
            ShowInternal(node, position);

            await _completionSource.Task;
        }


        /// <summary>
        /// Fire and forget: the caller awaits the completion source, not this method.
        /// </summary>
        private async void ShowInternal(ContainerNode node, Vector2D position)
        {
            ShowInWorldPosition(node, position);
            _tooltipStates.ToState("show");
            await _tooltipStates.WaitForStateAsync("none");
            _completionSource?.TrySetResult(Unit.Nothing);
        }

        // ReSharper disable once ClassNeverInstantiated.Local
        // ReSharper disable UnassignedField.Local
        private sealed class Config
        {
            public string joinTooltipMsg;
            public int userNameMaxLength;
            public int roomNameMaxLength;
        }
        // ReSharper restore UnassignedField.Local
    }
}
