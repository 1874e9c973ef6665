/*
 * Settings page that reports level and team type changes; Setup takes visibility, level options,
 * user level and unlock level.
 */
using BB.Assets;
using System;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal interface ITeamManagementSettingsPageView : IContentView
    {
        event Action<int> LevelChanged;
        event Action<bool> TeamTypeChanged;

        void Setup(bool isPublic, int level, int[] levels, long userLevel, int unlockLevel);
    }
}
