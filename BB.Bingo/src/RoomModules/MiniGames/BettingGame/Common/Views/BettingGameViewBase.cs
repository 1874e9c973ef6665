/*
 * Serves as the shared view of both betting games. Bet buttons go into "bet_{i}" placeholders and
 * prizes go into "reward_{position}" placeholders. The flying prize goes into "fly_reward". Each
 * step plays a named state on the step node, and a won prize then plays "win" on its placeholder.
 * Clicks on bet buttons raise BetSelected with that button's model. Show and HideAsync fade the
 * whole content in and out with one shared duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Mole;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Monkey;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    /// <summary>
    /// The view of both betting games (their scenes differ, their nodes do not): bet buttons and
    /// prizes in numbered placeholders, the step button, and the step node whose named animations
    /// (its actions, the states the game's animation weights name) a step plays.
    /// </summary>
    internal class BettingGameViewBase : UiControl, IMonkeyGameView, IMoleGameView
    {
        /// <summary>
        /// The same duration is used for both fade-in and fade-out.
        /// </summary>
        private const int FadeDuration = 415;

        private readonly ControlNode _stepAnimation;
        private readonly ContainerNode _flyRewardPlaceholder;
        /// <summary>
        /// Reward views are keyed by placeholder position. ConfigureReward needs a position
        /// assigned here first.
        /// </summary>
        private readonly Dictionary<int, IBettingGameRewardView> _rewards = new Dictionary<int, IBettingGameRewardView>();

        private IBettingGameBetButtonView[] _betButtons = new IBettingGameBetButtonView[0];
        private IBettingGameRewardView _flyingReward;

        public BettingGameViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            StepButton = rootNode.FindById<ButtonNode>("btn_step");
            _stepAnimation = rootNode.FindById<ControlNode>("step_anim");
            _flyRewardPlaceholder = rootNode.FindById<ContainerNode>("fly_reward");
        }

        public event Action<MiniGameBetModel> BetSelected = _ => { };

        /// <summary>
        /// The names are the step node's action keys, and any of them can be passed to
        /// PlayStepAnimationAsync.
        /// </summary>
        public string[] AnimationNames => _stepAnimation.Actions.Keys.ToArray();

        public ButtonNode StepButton { get; }

        public void AssignBetButtons(params IBettingGameBetButtonView[] buttons)
        {
            _betButtons = buttons;
            for (var i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                // Button i is placed under "bet_i", so the placeholders must exist for every
                // index.
                Content.FindById<ContainerNode>($"bet_{i}").AddChild(button);
                // The handler captures the per-iteration local rather than the loop index, so each
                // click reports its own button's model.
                button.Clicked += () => BetSelected(button.Model);
            }
        }

        public void AssignFlyingReward(IBettingGameRewardView view)
        {
            _flyingReward = view;
            _flyRewardPlaceholder.AddChild(view);
        }

        public void AssignReward(int position, IBettingGameRewardView view)
        {
            _rewards[position] = view;
            Content.FindById<ContainerNode>($"reward_{position}").AddChild(view);
        }

        public void ConfigureReward(int position, RewardModel reward)
        {
            // A position with no assigned reward throws on lookup.
            _rewards[position].SetReward(reward);
        }

        public Task PlayStartAnimationAsync(CancellationToken cancellationToken)
        {
            // An already-cancelled token skips the start animation and returns a completed task.
            return cancellationToken.IsCancellationRequested ? Task.CompletedTask : _stepAnimation.ToStateAsync("start");
        }

        /// <summary>
        /// Plays the named animation; a won prize (position 0 or more) then flies from its place.
        /// </summary>
        public async Task PlayStepAnimationAsync(string name, int position, RewardModel reward, CancellationToken token)
        {
            await _stepAnimation.ToStateAsync(name);

            // A negative position or a null reward means the step won nothing, so only the step
            // animation plays.
            if (reward == null || position < 0 || token.IsCancellationRequested)
            {
                return;
            }

            // AssignFlyingReward must have been called first.
            _flyingReward.SetReward(reward);
            // The "win" state plays on the won position's placeholder after the flying reward
            // takes the prize.
            await Content.FindById<ControlNode>($"reward_{position}").ToStateAsync("win");
        }

        public void ToggleControls(bool isEnabled)
        {
            foreach (var button in _betButtons)
            {
                button.ToggleEnabled(isEnabled);
            }

            // The step button follows the same switch as the bet buttons.
            StepButton.Disabled = !isEnabled;
        }

        public void CloseBetting()
        {
            ToggleControls(false);
        }

        public void Show()
        {
            // The content is made visible before the fade starts, so the fade-in is seen.
            Content.Visible = true;

            new FadeInAction(Content, FadeDuration).StartAction(Content.GetFramePulse());
        }

        public async Task HideAsync()
        {
            await new FadeOutAction(Content, FadeDuration).StartActionAsync(Content.GetFramePulse());

            // The content is hidden only after the fade-out completes.
            Content.Visible = false;
        }
    }
}
