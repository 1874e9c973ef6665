/*
 * Builds the mini-game screen on a root wrapped by an aspect-ratio state node. The constructor
 * creates the timer, level bar, reward panel and win components from child nodes found by id, and
 * reads the timer duration and the count of per-second states. World views are added to and
 * removed from slots named world_N, and world changes go through the transition state holder. The
 * time warning plays the timer sound and stops it when its token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    internal class DoorsMiniGameView : BingoMiniGameViewBase, IDoorsMiniGameView
    {
        private const string TimerSoundId = "sound_mg_timer";
        /// <summary>
        /// Fade-in duration, in ms, used by ShowAnimatedAsync.
        /// </summary>
        private const int StateChangingDuration = 350;
        private readonly TimerComponent _timer;
        private readonly int _timerSecondStatesCount;
        private readonly IBingoSoundPlayer _soundPlayer;

        public DoorsMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
            : base(MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen"), contentManager)
        {
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Doors);
            var rootStates = rootNode.FindById<IControlComponentHolder>("timer_states");
            _timer = new TimerComponent(rootStates);
            // The out value is the number of per-second timer states, later passed to
            // StartTimerAsync.
            TimerDurationMs = _timer.GetTimerDurationMs(out _timerSecondStatesCount);
            LevelBarComponent = new DoorsLevelBarComponent(_rootNode.FindById<ContainerNode>("level_bar"));
            RewardPanelComponent = new DoorsRewardPanelComponent(_rootNode.FindById<ContainerNode>("reward_panel"));
            WinComponent = new DoorsWinComponent(_rootNode.FindById<ControlNode>("win_animation"));
            ChestTargetPlaceholder = _rootNode.FindById<ContainerNode>("chest_target_ph");
        }

        public IDoorsLevelBarComponent LevelBarComponent { get; }

        public IDoorsRewardPanelComponent RewardPanelComponent { get; }

        public IDoorsWinComponent WinComponent { get; }

        public ContainerNode ChestTargetPlaceholder { get; }

        public float TimerDurationMs { get; }

        public override Task ShowAnimatedAsync()
        {
            return new FadeInAction(Content, StateChangingDuration).StartActionAsync(FramePulse);
        }

        public override Task HideAnimatedAsync()
        {
            // Hiding has no animation of its own here and completes at once.
            return Task.CompletedTask;
        }

        public async Task ShowTimeWarningAsync(CancellationToken token)
        {
            await _timer.ShowTimerAsync();
            // If cancellation arrived while the timer was being shown, the sound is never started.
            if (token.IsCancellationRequested)
            {
                return;
            }

            _soundPlayer.PlaySound(TimerSoundId, false, false, false);
            // Register runs the callback at once when the token is already cancelled, so the sound
            // cannot keep playing after cancellation.
            token.Register(() => _soundPlayer.StopSound(TimerSoundId));
            await _timer.StartTimerAsync(token, _timerSecondStatesCount);
        }

        public void ResetTimer()
        {
            _timer.ResetAsync();
        }

        public void SetWorld(IDoorsWorldView world, int worldNumber)
        {
            // worldNumber is one-based and must match an existing world_N slot id.
            _rootNode.FindById<ContainerNode>($"world_{worldNumber}").AddChild(world);
        }

        public void RemoveWorld(IDoorsWorldView world, int worldNumber)
        {
            _rootNode.FindById<ContainerNode>($"world_{worldNumber}").RemoveChild(world);
        }

        public Task TransitionToWorldAsync(int targetWorldNumber, CancellationToken cancellationToken)
        {
            // The transition state index is the target minus one. Example: target world 2 enters
            // "transition_1".
            return _rootNode.FindById<IControlComponentHolder>("transition")
                .ToStateAsync($"transition_{targetWorldNumber - 1}", cancellationToken);
        }
    }
}
