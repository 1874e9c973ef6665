/*
 * Declares a dashboard goal icon with a goal id setter and a state setter that also takes a goal
 * id. Its awaitable transitions to active or completed each take a mission index.
 */
using BB.Assets;
using BB.Features.Dice.Communication.Models.GetData;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
    internal interface IAdventureDashboardGoalIconView : IContentView, IDisposableOwner
    {
        void SetGoalId(int goalId);

        void SetState(int goalId, MissionState missionState);

        Task ToActiveAsync(int missionIndex);

        Task ToCompletedAsync(int missionIndex);
    }
}
