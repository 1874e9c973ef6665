/*
 * Drives the bee character's animations through separate state holders for regular progress, the
 * no-bingo flow, the boost label and the game mode. It also prints the main and additional point
 * values. The State property records the logical phase the character is in, but only some methods
 * update it. SetIdleState and SetStayState change only State, while the default, finish, no-bingo,
 * purchase, after-fall and fast-mode setters change only visuals. Animation events from the
 * "regular" and "no_bingo" containers are re-raised as C# events so callers can react at points
 * marked in the animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.MiniGame.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeCharacterComponent : IBeeCharacterComponent
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised even when nobody has
        /// subscribed.
        /// </summary>
        public event Action ReadyToShowLives = () => { };
        public event Action AnimationPlayed = () => { };

        private readonly IControlComponentHolder _characterProgressStates;
        private readonly IControlComponentHolder _characterNoBingoStates;
        private readonly AbstractTextRendererNode _progressTextNode;
        private readonly AbstractTextRendererNode _additionalProgressTextNode;
        private readonly IControlComponentHolder _boostStates;
        private readonly IControlComponentHolder _characterModeStates;
        private readonly IFramePulse _framePulse;

        public BeeCharacterComponent(ContainerNode rootNode)
        {
            // The frame pulse is kept so SetJumpStateAsync can run its action on the node's frame
            // updates.
            _framePulse = rootNode.GetFramePulse();

            _characterProgressStates = rootNode.FindById<IControlComponentHolder>("regular");
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>("character_point_tf");
            _additionalProgressTextNode = rootNode.FindById<AbstractTextRendererNode>("character_point_additional_tf");

            _boostStates = rootNode.FindById<IControlComponentHolder>("character_promo");
            _characterModeStates = rootNode.FindById<IControlComponentHolder>("bee_mode");

            _characterNoBingoStates = rootNode.FindById<IControlComponentHolder>("no_bingo");

            // "show_lives" is marked only in the no-bingo animation, and it tells listeners when
            // the lives display may appear.
            rootNode.FindById<ContainerNode>("no_bingo").AddEventHandler("show_lives",
                _ => ReadyToShowLives());
            // "start_summary" is handled on both containers, so AnimationPlayed fires whether the
            // regular or the no-bingo animation reaches that point.
            rootNode.FindById<ContainerNode>("regular").AddEventHandler("start_summary",
                _ => AnimationPlayed());
            rootNode.FindById<ContainerNode>("no_bingo").AddEventHandler("start_summary",
                _ => AnimationPlayed());
        }

        /// <summary>
        /// This records the most recent phase set by a setter, not the animation actually playing.
        /// Setters that touch only visuals leave it unchanged.
        /// </summary>
        public BeeCharacterState State { get; private set; }

        public Task SetInitStateAsync()
        {
            State = BeeCharacterState.Init;
            return _characterProgressStates.ToStateAsync("init");
        }

        public void SetIdleState()
        {
            State = BeeCharacterState.Idle;
        }

        public void SetStayState()
        {
            State = BeeCharacterState.Stay;
        }

        public void SetPushState()
        {
            State = BeeCharacterState.Push;
            _characterProgressStates.ToState("start_push");
        }

        public Task SetJumpStateAsync(CancellationToken token)
        {
            // State is set before the animation starts, so readers see Jump while "end_push" is
            // still playing.
            State = BeeCharacterState.Jump;

            // Unlike the other async setters, this one runs the state change as an action on the
            // frame pulse, so the token can stop the wait partway.
            return _characterProgressStates.ChangeStateAndWait("end_push")
                .StartActionAsync(_framePulse, token);
        }

        public Task SetMoveUpStateAsync()
        {
            State = BeeCharacterState.MoveUp;
            return _characterProgressStates.ToStateAsync("start_move");
        }

        public void SetFallState()
        {
            // The fall uses the no-bingo holder, but it still records MoveDown in State.
            State = BeeCharacterState.MoveDown;
            _characterNoBingoStates.ToState("start_fall");
        }

        public void SetRotationState()
        {
            State = BeeCharacterState.Rotate;
            _characterProgressStates.ToState("rotation");
        }

        public void SetDefaultState(bool isOnGround)
        {
            // Only the visual changes here. State stays whatever the previous setter left.
            _characterProgressStates.ToState(isOnGround ? "default_ground" : "default_air");
        }

        public Task SetContinueMoveStateAsync()
        {
            // Records the same MoveUp phase as SetMoveUpStateAsync, but plays "continue_move"
            // instead of "start_move".
            State = BeeCharacterState.MoveUp;
            return _characterProgressStates.ToStateAsync("continue_move");
        }

        public void SetFinishRegularMilestoneState()
        {
            _characterProgressStates.ToState("end_game_milestone");
        }
        public void SetFinishState()
        {
            _characterProgressStates.ToState("end_game_regular");
        }

        public void SetNoBingoState(bool isLastLife)
        {
            // On the last life the plain "no_bingo" state plays. Otherwise "no_bingo_has_lives"
            // plays.
            _characterNoBingoStates.ToState(isLastLife ? "no_bingo" : "no_bingo_has_lives");
        }

        public void SetNoBingoOnGroundState()
        {
            _characterNoBingoStates.ToState("no_bingo_ground");
        }

        public Task SetPurchaseStateAsync()
        {
            return _characterNoBingoStates.ToStateAsync("purchase");
        }

        public Task SetAfterFallStateAsync()
        {
            return _characterNoBingoStates.ToStateAsync("end_fall");
        }

        public Task SetFinishGrandMilestoneStateAsync()
        {
            return _characterProgressStates.ToStateAsync("end_game_grand");
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }

        public void SetProgress(int progress)
        {
            // The main and additional counters use the same comma-separated formatting, each in
            // its own text node.
            _progressTextNode.SetText(progress.ToCommaSeparatedString());
        }

        public void SetAdditionalProgress(int progress)
        {
            _additionalProgressTextNode.SetText(progress.ToCommaSeparatedString());
        }

        public void SetCharacterMode(bool isRegular)
        {
            _characterModeStates.ToState(isRegular ? "regular_game" : "no_bingo_game");
        }
    }
}
