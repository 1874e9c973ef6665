/*
 * Binds the lobby popup scene to its components. The constructor finds nodes by id and turns the
 * rules, map and castle clicks into events. It also builds the dashboard, balance, timer and
 * castle components and creates the background music player. Finally it collects placeholder nodes
 * under three keys, which the view factory later fills with animation views before calling
 * SetupConfig. StartGameAsync and CloseGame drive the scene's flow states between the exit
 * animation and the intro.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra.Coordinators;
using BB.Features.Views.Components;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.Resources.Views;
using BB.Features.PickCrab.Game.Resources.Sounds;
using BB.Features.PickCrab.Lobby.Resources.Components;
using BB.Features.PickCrab.Lobby.Resources.Views.Components;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Content;

namespace BB.Features.PickCrab.Lobby.Resources.Views
{
    internal class PickCrabLobbyPopupView : PopupViewBase<Unit>, IPickCrabLobbyPopupView
    {
        /// <summary>
        /// This state holder carries the lobby flow between "intro" and "exit_anim".
        /// </summary>
        private readonly IControlComponentHolder _flowStates;

        public PickCrabLobbyPopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            UI.InputManager inputManager,
            Func<ContainerNode, IPickCrabSoundPlayer> musicPlayerFactory) : base(rootNode, contentManager)
        {
            _flowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flow_states");

            // The events start with empty handlers, so these Invoke calls work even when nothing
            // has subscribed.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_rules").Clicked += () => RulesClicked.Invoke();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_map").Clicked += () => MapClicked.Invoke();

            var dashboardRoot = rootNode.FindByIdAndVerify<ContainerNode>("dashboard_cont");
            // Both dashboard components search the same dashboard container for their own nodes.
            PickCrabRoundProgressComponent = new Views.Components.PickCrabRoundProgressComponent(dashboardRoot);
            PickCrabLevelRewardComponent = new Views.Components.PickCrabLevelRewardComponent(dashboardRoot);
            TimerComponent = new TimerCountdownComponent(rootNode, null);

            SymbolsBalanceComponent = new PickCrabLobbyBalanceComponent(rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_symbols_amount"));

            // Each castle's click raises CastleClicked with the index CreateList assigned to it,
            // so subscribers can tell which castle was chosen.
            CastleComponents = rootNode.CreateList("game_", (index, node) => new PickCrabLobbyCastleComponent(node, index, inputManager),
                (index, c) => c.Clicked += () => CastleClicked.Invoke(index));

            // The back button is ignored, so only btn_close closes this popup.
            IgnoreBackButton();
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));

            rootNode.AddProgressBarScale();

            BackgroundMusicPlayback = musicPlayerFactory.Invoke(rootNode);

            // The keys match folder names under lobby_extra. The number of nodes found for each
            // key decides how many views the factory creates for it, and a key with no nodes gets
            // none.
            SubViewsPlaceholders = new Dictionary<string, ContainerNode[]>();
            SubViewsPlaceholders.Add("character", rootNode.FindAllById<ContainerNode>("character_ph").ToArray());
            SubViewsPlaceholders.Add("wave_1", rootNode.FindAllById<ContainerNode>("wave_1_ph").ToArray());
            SubViewsPlaceholders.Add("wave_2", rootNode.FindAllById<ContainerNode>("wave_2_ph").ToArray());
        }

        public event Action RulesClicked = () => { };

        public event Action<int> CastleClicked = a => { };

        public event Action MapClicked = () => { };

        public IDictionary<string, ContainerNode[]> SubViewsPlaceholders { get; }
        /// <summary>
        /// Config stays null until the factory calls SetupConfig, which happens as the last step of
        /// creating the lobby.
        /// </summary>
        public PickCrabLobbyConfig Config { get; private set; }

        public IPickCrabRoundProgressComponent PickCrabRoundProgressComponent { get; }
        public IPickCrabLevelRewardComponent PickCrabLevelRewardComponent { get; }
        public ITimerCountdownComponent TimerComponent { get; }

        public IPickCrabLobbyBalanceComponent SymbolsBalanceComponent { get; }

        public IReadOnlyList<IPickCrabLobbyCastleComponent> CastleComponents { get; }

        public IMusicPlayback BackgroundMusicPlayback { get; }

        public void SetupConfig(PickCrabLobbyConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// The returned task completes when the transition to "exit_anim" finishes, so callers can
        /// wait for the animation before going on.
        /// </summary>
        public Task StartGameAsync()
        {
            return _flowStates.ToStateAsync("exit_anim");
        }

        public void CloseGame()
        {
            // Returns to "intro" at once, with no task to await.
            _flowStates.ToState("intro");
        }
    }
}
