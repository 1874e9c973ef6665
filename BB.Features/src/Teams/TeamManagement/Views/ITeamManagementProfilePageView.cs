/*
 * Profile page for the team name and description. It reports focus gained and lost on each field,
 * shows or hides field errors (including a minimum-length error for the name), and returns both
 * texts trimmed. Setup takes the team, the config and the popup canvas.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Models;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal interface ITeamManagementProfilePageView : IContentView
    {
        event Action NameFocused;
        event Action DescriptionFocused;
        event Action NameFocusLost;
        event Action DescriptionFocusLost;

        IFramePulse FramePulse { get; }

        void Setup(TeamModel teamModel, TeamManagementConfig config, ContainerNode popupCanvas);

        void ShowNameCleanSpeakError();
        void ShowNameMinLengthError(int minLength);
        void ShowDescriptionCleanSpeakError();
        void HideNameError();
        void HideDescriptionError();

        string GetTrimmedName();
        string GetTrimmedDescription();
    }
}
