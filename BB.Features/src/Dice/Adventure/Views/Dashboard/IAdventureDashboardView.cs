/*
 * Declares the dashboard view, whose mission views are supplied through SetMissions and read back
 * as an array through Missions.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
    internal interface IAdventureDashboardView : IContentView, IDisposableOwner
    {
        IAdventureDashboardMissionView[] Missions { get; }

        void SetMissions(IAdventureDashboardMissionView[] missionViews);
    }
}
