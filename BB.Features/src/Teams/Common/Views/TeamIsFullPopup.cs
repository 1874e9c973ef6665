/*
 * Popup whose only wiring is ok_btn. That button closes the popup with Monosyne.Unit.Nothing as
 * the result, so it returns no data.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.Teams.Common.Views
{
    public class TeamIsFullPopup : Popup<Monosyne.Unit>, ITeamIsFullPopup
    {
        public TeamIsFullPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("ok_btn"), Monosyne.Unit.Nothing);
        }
    }
}
