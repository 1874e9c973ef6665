/*
 * Lobby popup contract that is set up with a config. It exposes the timer, balance, castle,
 * round-progress and level-reward components and background music. It raises rules, castle and map
 * clicks, and offers StartGameAsync and CloseGame.
 */
using BB.Assets;
using BB.Features.Infra.Coordinators;
using BB.Features.PickCrab.Lobby.Resources.Components;
using BB.Features.PickCrab.Lobby.Resources.Views.Components;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;
using BB.Controllers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Lobby.Resources.Views
{
    internal interface IPickCrabLobbyPopupView
        : IContentViewWithResult<Unit>, IContentView, IDisposableOwner,
        ICancallable, IPopupViewBase
    {
        event Action RulesClicked;
        event Action<int> CastleClicked;
        event Action MapClicked;

        PickCrabLobbyConfig Config { get; }

        ITimerCountdownComponent TimerComponent { get; }

        IPickCrabLobbyBalanceComponent SymbolsBalanceComponent { get; }

        IReadOnlyList<IPickCrabLobbyCastleComponent> CastleComponents { get; }

        IPickCrabRoundProgressComponent PickCrabRoundProgressComponent { get; }

        IPickCrabLevelRewardComponent PickCrabLevelRewardComponent { get; }

        /// <summary>
        /// Keyed by string, with each entry holding an array of container nodes, so one key can
        /// place content in several spots.
        /// </summary>
        IDictionary<string, ContainerNode[]> SubViewsPlaceholders { get; }

        IMusicPlayback BackgroundMusicPlayback { get; }

        void SetupConfig(PickCrabLobbyConfig config);

        /// <summary>
        /// Returns a task but takes no cancellation token, while CloseGame is synchronous.
        /// </summary>
        Task StartGameAsync();

        void CloseGame();
    }
}
