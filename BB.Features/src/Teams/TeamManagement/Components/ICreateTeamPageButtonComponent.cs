/*
 * The three display states of a create-team page button.
 */
namespace BB.Features.Teams.TeamManagement.Components
{
    internal interface ICreateTeamPageButtonComponent
    {
        void SetActive();
        void SetDisabled();
        void SetCompleted();
    }
}
