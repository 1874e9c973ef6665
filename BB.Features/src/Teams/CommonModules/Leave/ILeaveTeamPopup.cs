/*
 * Popup with a Unit result whose text is set from the team name.
 */
using Monosyne;
using BB.Assets;

namespace BB.Features.Teams.CommonModules.Leave
{
    public interface ILeaveTeamPopup : IContentViewWithResult<Unit>
    {
        void SetText(string teamName);
    }
}
