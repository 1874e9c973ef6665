/*
 * Shows and hides a leaderboard tooltip by switching a node with id "tooltip" between its "show"
 * and "empty" states, on top of the show and hide handling in OneWayTooltip. Hiding clears the
 * visuals and then raises Hidden.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip
{
    internal class LeaderBoardUnavailableTooltip : OneWayTooltip, ILeaderBoardUnavailableTooltip
    {
        private readonly IControlComponentHolder _states;
        
        /// <summary>
        /// Starting with an empty handler lets Hidden.Invoke run with no null check, even when
        /// nothing has subscribed.
        /// </summary>
        public event Action Hidden = () => { };

        public LeaderBoardUnavailableTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            // The state holder is looked up once here and reused by every show and hide.
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
        }
        
        /// <summary>
        /// The tooltip's bounds are taken from the root node's bounding rectangle.
        /// </summary>
        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;

        protected override void OnShow()
        {
            base.OnShow();
            _states.ToState("show");
        }

        /// <summary>
        /// Resets the visuals before raising Hidden, so subscribers see the tooltip already
        /// cleared.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            _states.ToState("empty");
            Hidden.Invoke();
        }
    }
}
