/*
 * Single flying ticket whose flight is the "anim" state of its state holder. GetFlyAction returns
 * an action that plays that state and waits for it, and FlyDurationMs exposes the same state's
 * length so callers can schedule around the flight.
 */
using BB.Assets;
using BB.Features.Pvp.Core.Views;
using BB.MonosyneExt;
using Monosyne.Actions.Instant;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpFlyingTicketView : UiControl, IPvpFlyingTicketView
    {
        private readonly IControlComponentHolder _ticketStates;

        public PvpFlyingTicketView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _ticketStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ticket_states");
            // The duration is read once here from the same "anim" state that GetFlyAction plays,
            // so the two stay consistent.
            FlyDurationMs = _ticketStates.FindStateDuration("anim");
        }

        public AbstractIntervalAction GetFlyAction()
        {
            return _ticketStates.ChangeStateAndWait("anim");
        }

        public float FlyDurationMs { get; }
    }
}
