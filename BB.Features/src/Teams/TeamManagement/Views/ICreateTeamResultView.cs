/*
 * Post-creation team view, set up with the team name and a remote logo view.
 */
using BB.Assets;
using BB.Features.Resources.Remote;
using Monosyne;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal interface ICreateTeamResultView : IContentViewWithResult<Unit>
    {
        void SetupView(string teamName, RemoteResourceContentView logoView);
    }
}
