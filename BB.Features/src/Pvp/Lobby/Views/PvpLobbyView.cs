/*
 * Builds the PvP lobby screen. It creates one arena component for each "stage_{n}" container,
 * stores them by index, and raises FindOpponentButtonClicked with that index when an arena is
 * tapped. Every per-arena call looks the arena up by index and does nothing when no arena has that
 * index. Start and idle animations are chosen by the last unlocked arena's index. The tutorial
 * fade is created only when the tutorial tooltip is shown, so disposal has to allow for it being
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpLobbyView : UiControl, IPvpLobbyView
    {
        public IPvpLobbyPersonalProgressComponent ProgressComponent { get; }
        public IPvpUserProfileComponent UserProfile { get; }
        public ITimerCountdownComponent TimerComponent { get; }
        public IPvpBalanceComponent BalanceComponent { get; }
        public IFramePulse FramePulse { get; }

        public event Action CloseButtonClicked = () => { };
        public event Action RulesButtonClicked = () => { };
        public event Action<int> FindOpponentButtonClicked = (_) => { };

        private readonly IReadOnlyDictionary<int, IPvpArenaComponent> _arenaComponents;
        private readonly IControlComponentHolder _lobbyAnimationStates;
        private readonly ContainerNode _tutorialFadePlaceholder;
        private readonly ControlNode _tutorialTooltipStates;
        /// <summary>
        /// Null until ShowTutorialTooltipAsync runs.
        /// </summary>
        private PvpTutorialFadeComponent _fadeComponent;

        public PvpLobbyView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, int, IPvpArenaComponent> arenaComponentFactory,
            Func<ContainerNode, IPvpBalanceComponent> balanceComponentFactory) : base(rootNode, contentManager)
        {
            _arenaComponents = CreateArenaComponents(rootNode, arenaComponentFactory);
            ProgressComponent = new PvpLobbyPersonalProgressComponent(rootNode);
            UserProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<AbstractNode>("player_info_cont"));

            rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn").Clicked += () => CloseButtonClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("rules_btn").Clicked += () => RulesButtonClicked();

            _lobbyAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_control");
            _tutorialTooltipStates = rootNode.FindByIdAndVerify<ControlNode>("hand_on_arena");

            BalanceComponent =
                balanceComponentFactory(rootNode.FindByIdAndVerify<ContainerNode>("balance_widget_cont"));

            TimerComponent = new TimerCountdownComponent(rootNode);
            AddOwnership(TimerComponent);

            FramePulse = _lobbyAnimationStates.FramePulse;
            // The behavior returned by AddDisplayModeChangedBehavior is handed to AddOwnership, as
            // the timer is, rather than kept in a field.
            var behavior =
                new ProgressBarValueFromScaleBehavior(new[] { 0f, 1f }, new[] { 1.3333334f, 1.7786666f }, "scale_pbar");
            AddOwnership(rootNode.AddDisplayModeChangedBehavior(behavior));

            _tutorialFadePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("fade_ph");
        }

        /// <summary>
        /// Each model's list position is used as the arena index, so arenas[0] goes to arena 0; a
        /// model whose position has no arena component is skipped.
        /// </summary>
        public void SetArenas(IReadOnlyList<PvpArenaModel> arenas)
        {
            arenas.ForEach(SetArenaData);
        }

        public void ToggleArenaLockedTooltip(int arenaIndex, int progressLeftToUnlock)
        {
            if (_arenaComponents.TryGetValue(arenaIndex, out IPvpArenaComponent arenaComponent))
            {
                arenaComponent.ToggleLockedArenaTooltip(progressLeftToUnlock);
            }
        }

        public void ToggleNotEnoughPointsTooltip(int arenaIndex, int missingPoints)
        {
            if (_arenaComponents.TryGetValue(arenaIndex, out IPvpArenaComponent arenaComponent))
            {
                arenaComponent.ToggleNotEnoughPointsTooltip(missingPoints);
            }
        }

        public bool TryGetArenaPaytableComponent(int index, out IPvpArenaPaytableComponent paytableComponent)
        {
            if (_arenaComponents.TryGetValue(index, out IPvpArenaComponent arenaComponent))
            {
                paytableComponent = arenaComponent.PaytableComponent;
                return true;
            }

            paytableComponent = null;
            return false;
        }

        /// <summary>
        /// An unknown index gives an already completed task, so callers can await the result either
        /// way.
        /// </summary>
        public Task UnlockArenaAsync(int arenaIndex)
        {
            if (!_arenaComponents.TryGetValue(arenaIndex, out IPvpArenaComponent arenaComponent))
            {
                return Task.CompletedTask;
            }

            return arenaComponent.UnlockAsync();
        }

        /// <summary>
        /// The state name is built from the index; for example, lastUnlockedArenaIndex 2 plays
        /// "stage2_start", and RunIdleAnimation with 2 sets "stage2_idle".
        /// </summary>
        public Task RunStartAnimationAsync(int lastUnlockedArenaIndex)
        {
            return _lobbyAnimationStates.ToStateAsync($"stage{lastUnlockedArenaIndex}_start");
        }

        public void RunIdleAnimation(int lastUnlockedArenaIndex)
        {
            _lobbyAnimationStates.ToState($"stage{lastUnlockedArenaIndex}_idle");
        }

        /// <summary>
        /// The fade starts at 0 and animates to the requested fade value over durationMs. The first
        /// arena's root node and the tooltip node are excluded from it, and the tooltip's "show"
        /// state runs only after the fade.
        /// </summary>
        public async Task ShowTutorialTooltipAsync(float fade, int durationMs, CancellationToken token)
        {
            _fadeComponent = new PvpTutorialFadeComponent(_tutorialFadePlaceholder, 0f);
            // First() throws InvalidOperationException if no "stage_{n}" arena was found when the
            // view was built.
            _fadeComponent.AddExclusions(_arenaComponents.Values.First().RootNode);
            _fadeComponent.AddExclusions(_tutorialTooltipStates);

            await _fadeComponent.AnimateAsync(0, fade, durationMs, token);

            // This check stops the tooltip from appearing when the token was cancelled during the
            // fade.
            if (!token.IsCancellationRequested)
            {
                await _tutorialTooltipStates.ToStateAsync("show", token);
            }
        }

        protected override void OnDispose()
        {
            // DisposeIfNotNull covers the case where the tutorial tooltip was never shown and no
            // fade component exists.
            _fadeComponent.DisposeIfNotNull();
            _arenaComponents.Values.DisposeAll();

            base.OnDispose();
        }

        /// <summary>
        /// The index supplied by ForEach is captured both as the dictionary key and in the click
        /// handler. For example, the arena stored under 1 raises FindOpponentButtonClicked(1), so
        /// the index a caller receives matches the key that the other methods look up.
        /// </summary>
        private IReadOnlyDictionary<int, IPvpArenaComponent> CreateArenaComponents(AbstractNode rootNode, Func<ContainerNode, int, IPvpArenaComponent> arenaComponentFactory)
        {
            var arenaComponents = new Dictionary<int, IPvpArenaComponent>();
            rootNode.FindByIndexFormat<ContainerNode>("stage_{0}").ForEach((arenaButtonNode, index) =>
            {
                var arenaComponent = arenaComponentFactory(arenaButtonNode, index);
                arenaComponent.ArenaButtonClicked += () => FindOpponentButtonClicked(index);

                // Dictionary.Add throws ArgumentException if the same index is supplied twice.
                arenaComponents.Add(index, arenaComponent);
            });

            return arenaComponents;
        }

        private void SetArenaData(PvpArenaModel arena, int index)
        {
            if (_arenaComponents.TryGetValue(index, out IPvpArenaComponent arenaComponent))
            {
                arenaComponent.SetData(arena);
            }
        }
    }
}
