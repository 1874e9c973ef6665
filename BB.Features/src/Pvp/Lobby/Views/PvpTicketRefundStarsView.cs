/*
 * Ticket refund stars view whose GetShowAction returns the action that ChangeStateAndWait builds
 * for "show_stars" on its state holder. The caller runs that action within its own sequence.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Lobby.Views
{
	internal class PvpTicketRefundStarsView : UiControl, IPvpTicketRefundStarsView
	{
		private readonly IControlComponentHolder _starsStates;

		public PvpTicketRefundStarsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_starsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stars_states");
		}

		public AbstractAction GetShowAction()
		{
			return _starsStates.ChangeStateAndWait("show_stars");
		}
	}
}
