/*
 * Confirmation popup for leaving a team: the leave button closes it with a Unit result, and the
 * cancel button closes it as a plain close.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CommonModules.Leave
{
	internal class LeaveTeamPopup : Popup<Unit>, ILeaveTeamPopup
	{
		private readonly TextBlockRendererNode _name;

		public LeaveTeamPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_name = rootNode.FindByIdAndVerify<TextBlockRendererNode>("team_name_txt");

			var leaveBtn = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("leave_btn");
			// Closing through DoClose with a result gives the completed outcome that
			// OpenLeaveTeamPopupCommand treats as confirmation.
			leaveBtn.Clicked += () => DoClose(Unit.Nothing);

			HandleCloseButton(rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("cancel_btn"));
		}

		public void SetText(string teamName) => _name.SetText(teamName);
	}
}
