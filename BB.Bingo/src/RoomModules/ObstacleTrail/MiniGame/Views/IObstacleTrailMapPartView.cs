/*
 * One page of the trail map. It holds a character view assigned through SetCharacterView, a
 * rewards component and a container for final rewards, and plays intro, start, finish and final
 * sequences. It also raises events for the final rewards flight, tier reward collection and a
 * container animation.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailMapPartView : IContentView, IDisposableOwner, IDisposable
    {
        event Action StartFinalRewardsFlyRequested;
        event Action StartCollectingTierRewards;
        event Action StartContainerAnimationRequested;

        IObstacleTrailCharacterView CharacterView { get; }
        float StartGameDurationMs { get; }
        IRewardsComponent RewardsComponent { get; }
        ContainerNode FinalRewardsPlaceholder { get; }

        /// <summary>
        /// The only settable property; the factory's CreateMapPartWithObstacleViewAsync takes an
        /// array of transition types for these pages.
        /// </summary>
        int TransitionType { get; set; }

        void SetCharacterView(IObstacleTrailCharacterView view);
        Task ShowIntroAsync();
        Task PlayStartAsync();
        Task PlayFinishAsync();
        void ShowStateWithObstacle();
        bool IsStartState();
        Task ShowFinalAsync();
    }
}
