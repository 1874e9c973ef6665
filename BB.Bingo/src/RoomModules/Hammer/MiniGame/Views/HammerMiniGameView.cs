/*
 * Binds the Hammer mini-game scene: it finds the button, ladder, dragon, eggs bar, rewards hole,
 * big-win and push-arrow nodes by id and exposes the containers that the game logic builds
 * components on. Showing fades the content in over 350 ms, and hiding completes at once with no
 * animation. An optional timer node supplies the timer duration and the countdown for the time
 * warning, which also plays a one-shot timer sound from the Hammer sound player. The big-win
 * action fills the current and old amount texts before it plays the win states.
 */
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Sounds;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Utils;
using ContentSystem.Scenes;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    internal class HammerMiniGameView : BingoMiniGameViewBase, IHammerMiniGameView, IWarningTimerView
    {
        private const string TimerSoundId = "sound_mg_timer";
        private const string TimerId = "timer_states";
        private const string LadderId = "meter_idle";
        private const string RewardsHoleId = "rewards_hole";
        private const string ProgressBarId = "meter2_idle";
        private const string DragonId = "character_idle";
        private const string ButtonId = "start_btn";
        private const string BigWinId = "big_win";
        private const string BigWinAmountTextHolderId = "amount";
        private const string BigWinAmountTextId = "value_tf";
        private const string BigWinOldAmountTextHolderId = "amount_old";
        private const string BigWinOldAmountTextId = "tf_value";
        private const string PushArrowId = "push_arrow";
        private const string PlayState = "play";
        private const string DefaultState = "default";
        private const string PushArrowLoopState = "loop";
        private const string PushArrowHideState = "hide";
        private const string BigWinBetterLootHideState = "hide";
        private const string BigWinBetterLootShowState = "show";

        private const int ShowDuration = 350;
        

        private readonly TimerComponent _timer;
        private readonly int _timerSecondStatesCount;
        private readonly IBingoSoundPlayer _hammerSoundPlayer;
        private readonly ControlNode _bigWinStatesNode;
        private readonly IControlComponentHolder _pushArrowNode;

        public HammerMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider) : base(rootNode, contentManager)
        {
            // The timer is optional. Without its node, _timer stays null, TimerDurationMs keeps
            // its default of 0, and ShowTimeWarningAsync does nothing.
            var timer = rootNode.FindById<IControlComponentHolder>(TimerId);
            if (timer != null)
            {
                _timer = new TimerComponent(timer);
                // The duration and the number of per-second states come from the timer's own
                // states; that count is later passed to StartTimerAsync.
                TimerDurationMs = _timer.GetTimerDurationMs(out _timerSecondStatesCount);
            }

            _hammerSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Hammer);

            Button = _rootNode.FindById<ButtonNode>(ButtonId);
            EggsProgressBarNode = _rootNode.FindById<ContainerNode>(ProgressBarId);
            DragonNode = _rootNode.FindById<ContainerNode>(DragonId);
            LadderNode = _rootNode.FindById<ContainerNode>(LadderId);
            RewardsHole = _rootNode.FindById<ContainerNode>(RewardsHoleId);
            _bigWinStatesNode = _rootNode.FindById<ControlNode>(BigWinId);
            _pushArrowNode = _rootNode.FindById<IControlComponentHolder>(PushArrowId);
        }

        public float TimerDurationMs { get; }
        public ButtonNode Button { get; }
        public ContainerNode EggsProgressBarNode { get; }
        public ContainerNode LadderNode { get; }
        public ContainerNode DragonNode { get; }
        public ContainerNode RewardsHole { get; }

        public override Task ShowAnimatedAsync() => new FadeInAction(Content, ShowDuration).StartActionAsync(FramePulse);

        public override Task HideAnimatedAsync() => Task.CompletedTask;

        public AbstractAction GetBigWinAction(string currentRewardtext, string oldRewardText)
        {
            // Texts are set when the action is built, not when it runs, so each call overwrites
            // the amounts on the same nodes.
            _bigWinStatesNode.FindById<ContainerNode>(BigWinAmountTextHolderId).FindById<AbstractTextRendererNode>(BigWinAmountTextId).SetText(currentRewardtext);

            var betterLootHoleContainerNode = _bigWinStatesNode.FindById<ControlNode>(BigWinOldAmountTextHolderId);
            // A null or empty old amount hides the old-amount holder; otherwise the holder is
            // shown and its text set. The game passes null when the won level has no old rewards.
            if (string.IsNullOrEmpty(oldRewardText))
            {
                betterLootHoleContainerNode.ToState(BigWinBetterLootHideState);
            }
            else
            {
                betterLootHoleContainerNode.ToState(BigWinBetterLootShowState);
                betterLootHoleContainerNode.FindById<AbstractTextRendererNode>(BigWinOldAmountTextId).SetText(oldRewardText);
            }

            // Goes to the play state, waits for it, then returns the node to its default state.
            return new Sequence(_bigWinStatesNode.ChangeStateAndWait(PlayState), _bigWinStatesNode.ChangeStateAndWait(DefaultState));
        }

        public void HidePushArrow() => _pushArrowNode.ToState(PushArrowHideState);

        public async Task ShowTimeWarningAsync(System.Threading.CancellationToken token)
        {
            if (_timer != null)
            {
                await _timer.ShowTimerAsync();

                // Checked after the timer is shown, so a cancelled warning neither plays the sound
                // nor starts the countdown.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                _hammerSoundPlayer.PlaySound(TimerSoundId, isLoop: false);
                // Cancelling the token stops the timer sound, including when the countdown is cut
                // short.
                token.Register(() => _hammerSoundPlayer.StopSound(TimerSoundId));

                await _timer.StartTimerAsync(token, _timerSecondStatesCount);
            }
        }
    }
}
