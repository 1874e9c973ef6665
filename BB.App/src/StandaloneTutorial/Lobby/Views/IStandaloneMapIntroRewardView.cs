/*
 * Standalone map intro reward view that flies, reports its fly duration and ends asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.App.StandaloneTutorial.Lobby.Views
{
    interface IStandaloneMapIntroRewardView : IContentView
    {
        Task EndAsync();

        void Fly();

        float GetFlyDuration();
    }
}
