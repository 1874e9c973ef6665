using System;
using BB.Assets;
using BB.UI.Controls;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip
{
    internal class LeaderBoardUnavailableTooltip : OneWayTooltip, ILeaderBoardUnavailableTooltip
    {
        private readonly IControlComponentHolder _states;
        
        public event Action Hidden = () => { };
        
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
