/*
 * Configures and shows a tooltip beside a join button explaining why a city cannot be joined.
 * SetTooltipData resets the tooltip to "static", places it left or right, writes the city name and
 * picks the text state from the status code. It switches to "show" only at the end, so the tooltip
 * appears after all its content is set.
 */
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterJoinTooltip : Tooltip, INewFriendsCenterJoinTooltip
    {
        private readonly IControlComponentHolder _control;
        private readonly IControlComponentHolder _positionControl;
        private readonly IControlComponentHolder _textControl;
        private readonly ContainerNode _boundsContainer;
        private readonly AbstractTextRendererNode _textNode;

        public NewFriendsCenterJoinTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) 
            : base(rootNode, contentManager, inputManager)
        {
            _control = _rootNode.FindByIdAndVerify<IControlComponentHolder>("join_btn_tooltip");
            _positionControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("join_btn_tooltip_position");
            _textControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_txt");
            _boundsContainer = _rootNode.FindByIdAndVerify<ContainerNode>("join_btn_tooltip_bounds");
            _textNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt");
        }

        public void SetTooltipData(CityJoinStatusCode code, string cityName, AnimationDirection direction)
        {
            _control.ToState("static");

            // Only Left and Right are placed. Any other direction throws before the text or the
            // show state is touched, leaving the tooltip in "static".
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

            _textNode.SetText(cityName);

            // Codes other than LockedCity and Other leave the text state as an earlier call set
            // it.
            switch (code)
            {
                case CityJoinStatusCode.LockedCity:
                    _textControl.ToState("unlock");
                    break;
                case CityJoinStatusCode.Other:
                    _textControl.ToState("cannot_join");
                    break;
            }

            _control.ToState("show");
        }

        protected override Rectangle GetBoundingRect()
        {
            // The bounds container's rectangle is reported as the tooltip's bounds.
            return _boundsContainer.BoundingRect;
        }
        protected override Vector2D HandleOffset(Vector2D offset)
        {
            // Any requested offset is replaced by zero, so the tooltip stays where its layout
            // places it.
            return Vector2D.Zero;
        }
    }
}
