/*
 * Shows the pre-round boost as a timer text plus a state holder on the "boost" node. The boost
 * timer logic drives it through IBoostTimerView. Activated, expiring and expired map to the states
 * "enabled_idle", "disabling" and "disabled". The text starts out showing zero time.
 */
using System;
using BB.Bingo.Room.Common.Boosts;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.MenuUI;
using Monosyne.Scene.V3.ProceduralShapes;
using Monosyne.Scene.V3.Widgets;
using BB.Utils;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingPreRoundBoostComponent : IBoostTimerView
    {
        private readonly IControlComponentHolder _boostStates;
        private readonly AbstractTextRendererNode _boostTimerTextNode;

        public ThanksgivingPreRoundBoostComponent(AbstractNode rootNode)
        {
            var boostNode = rootNode.FindById<ControlNode>("boost");
            _boostStates = boostNode;
            
            _boostTimerTextNode = boostNode.FindById<AbstractTextRendererNode>("timer_txt");
            // Fills the text at construction, so the timer shows zero time before the first
            // SetTime call.
            _boostTimerTextNode.SetText(TimeFormatter.ToShortDescriptionString(TimeSpan.Zero));
        }

        #region IBoostTimerView members
        public void SetTime(TimeSpan timeSpan)
        {
            // Each call replaces the whole text with the new formatted time.
            _boostTimerTextNode.SetText(TimeFormatter.ToShortDescriptionString(timeSpan));
        }
        
        public void SetActivateState()
        {
        }
        
        public void SetActivatedState()
        {
            // These state switches are synchronous and return nothing to await.
            _boostStates.ToState("enabled_idle");
        }

        public void SetExpireState()
        {
            _boostStates.ToState("disabling");
        }

        public void SetExpiredState()
        {
            _boostStates.ToState("disabled");
        }
        #endregion 
    }
}
