/*
 * Main pick-crab popup view: it finds the state holders and placeholders in the scene, builds crab
 * item components, the new-game button and the progress panel, and forwards crab and close clicks
 * as events. Config, the sounds view and the wave views stay null until SetupConfig, SetSoundsView
 * and SetupWave are called, and the animation builders read them, so those setters must come
 * first. Each game phase is built as a tree of Sequence, Parallel and FuncAction steps and started
 * on a frame pulse, returning a Task for the caller to await. Reveal and waiting steps use the
 * root pulse, while start, finish and jackpot animations use the shuffle states' pulse.
 */
namespace BB.Features.PickCrab.Game.Resources.Views
{
    using Components;
    using Monosyne;
    using Monosyne.Actions.Interval;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using PickCrab.Game.Resources.Sounds;
    using PickCrab.Common.Models.Game;
    using SaveUpGame;
    using UI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Utils;
    using BB.Utils;
    using Monosyne.Actions;
    using BB.Assets;
    using Infra.Coordinators;
    using Unit = Monosyne.Unit;
    using Parallel = Monosyne.Actions.Parallel;

    internal class PickCrabGamePopupView : PopupViewBase<Unit>, IPickCrabGamePopupView
    {
        /// <summary>
        /// Both events start with empty handlers, so Invoke needs no null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action<int> CrabClicked = _ => { };
        public event Action CloseClicked = () => { };
        private readonly IControlComponentHolder _shuffleStates;
        private readonly IControlComponentHolder _crabsShuffleStates;
        private readonly IControlComponentHolder _pointerStates;
        private readonly IControlComponentHolder _pointerTextStates;
        private readonly ContainerNode _wavePlaceholder;
        /// <summary>
        /// These are found by "character_ph" under "crabs_shuffle"; SetupWave fills them by
        /// position from the crab view list.
        /// </summary>
        private readonly IReadOnlyList<ContainerNode> _waveCrabsPlaceholder;

        private IPickCrabGameWaveView _waveView;
        private IReadOnlyList<IPickCrabGameCrabView> _waveCrabViews;
        private IPickCrabSoundsView _soundsView;

        public PickCrabGamePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager, Func<ContainerNode, IPickCrabSoundPlayer> musicPlayerFactory) : base(rootNode, contentManager)
        {
            // The factory receives this popup's root node, so the player it returns looks up its
            // "music" node inside this scene.
            BackgroundMusicPlayback = musicPlayerFactory(rootNode);

            _shuffleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shuffle_animation");
            _crabsShuffleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("crabs_shuffle");
            _pointerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("instruction");
            _pointerTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pick_states");
            _wavePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("wave_ph");
            _waveCrabsPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("crabs_shuffle").FindAllById<ContainerNode>("character_ph");

            // Components are built from the nodes matched by the "item_" prefix. Each click is
            // forwarded as CrabClicked, carrying the index passed to the callback, and subscribers
            // identify the picked crab by that index.
            CrabComponents =
                SaveUpComponentUtils.CreateList(
                    rootNode,
                    "item_",
                    (index, node) => new PickCrabItemComponent(node, index),
                    (index, component) =>
                    {
                        component.Clicked +=
                            () =>
                            {
                                CrabClicked.Invoke(index);
                            };
                    });

            NewGameButton = new PickCrabNewGameButtonComponent(
                rootNode,
                inputManager);

            ProgressComponent = new PickCrabGameProgressComponent(
                rootNode.FindByIdAndVerify<AbstractNode>("top_panel_states"));

            // Root frame pulse, used by RevealRewardsAsync, RevealRewardAsync and
            // WaitWithRevealedRewardsAsync.
            FramePulse = rootNode.GetFramePulse();

            MiniGameUtils.AddProgressBarScale(rootNode);

            IgnoreBackButton();

            // The handler only raises CloseClicked; closing the popup is left to the event's
            // listener.
            rootNode
                .FindByIdAndVerify<AbstractButtonNode>("btn_close")
                .Clicked +=
                () =>
                {
                    CloseClicked.Invoke();
                };
        }

        public IReadOnlyList<IPickCrabItemComponent> CrabComponents
        {
            get;
        }

        public IPickCrabNewGameButtonComponent NewGameButton
        {
            get;
        }

        public IPickCrabGameProgressComponent ProgressComponent
        {
            get;
        }

        public IFramePulse FramePulse
        {
            get;
        }

        /// <summary>
        /// Null until SetupConfig runs, and every delay step below reads it at the moment the
        /// action is built.
        /// </summary>
        public PickCrabGameConfig Config
        {
            get;
            private set;
        }

        public IMusicPlayback BackgroundMusicPlayback
        {
            get;
        }

        public void SetupConfig(PickCrabGameConfig config)
        {
            Config = config;
        }

        public void SetSoundsView(IPickCrabSoundsView soundsView)
        {
            _soundsView = soundsView;
            // Parented under Content so its sound nodes sit in this popup's scene. The reveal and
            // hide actions call it only when they run.
            Content.AddChild(_soundsView);
        }

        public Task RevealRewardsAsync(Func<PickCrabItemModel, bool> openingCondition, CancellationToken token)
        {
            // Crabs whose model fails openingCondition get an empty action, so every crab has a
            // slot but only matching ones open. Example: with three crabs and the condition true
            // for one, the Parallel holds one open action, two empty actions and the sound step.
            var revealActions =
                CrabComponents
                .Select(
                    c =>
                    (openingCondition(c.Model) == false) ? MonosyneExt.Actions.EmptyAction.Instance : c.GetOpenRewardsAction())
                .ToList();

            // The reveal sound is added once, whether or not any crab matched, and starts together
            // with the openings.
            revealActions.Add(
                new FuncAction(
                    () =>
                    {
                        _soundsView.PlayShowRewardsSound();
                    }));

            var revealRewardsAction = new Parallel(revealActions);

            return revealRewardsAction.StartActionAsync(FramePulse, token);
        }

        public Task RevealRewardAsync(IPickCrabItemComponent crabComponent, CancellationToken token)
        {
            // Same as the bulk reveal, but for one component: its open action and the reveal sound
            // start together.
            var action =
                new Parallel(
                    crabComponent.GetOpenRewardsAction(),
                    new FuncAction(
                        () =>
                        {
                            _soundsView.PlayShowRewardsSound();
                        }));
            return action.StartActionAsync(FramePulse, token);
        }

        public Task WaitWithRevealedRewardsAsync(CancellationToken token)
        {
            // Holds the caller for the configured inactive-rewards delay on the root pulse without
            // changing anything on screen.
            return new EmptyIntervalAction(Config.ShowInactiveRewardsDelayMs).StartActionAsync(FramePulse, token);
        }

        public void SetupWave(IPickCrabGameWaveView waveView, IReadOnlyList<IPickCrabGameCrabView> crabViews)
        {
            _waveView = waveView;
            _waveCrabViews = crabViews;

            _wavePlaceholder.AddChild(_waveView);

            // The index of each placeholder selects the crab view, so crabViews needs at least as
            // many entries as there are placeholders, or the indexer throws.
            _waveCrabsPlaceholder.ForEach((p, index) =>
            {
                p.AddChild(_waveCrabViews[index]);
            });
        }

        public Task ShowStartGameAnimationAsync(bool showFullAnimation, CancellationToken token)
        {
            // true gives the full shuffle with the music paused; false gives only the quick wave
            // in and out. Either way it runs inside the same reveal, hide and unblock sequence.
            var targetAnimation = showFullAnimation ? GetShuffleAnimation() : GetQuickWaveInOutAnimation();
            var animation = GetStartGameAnimation(targetAnimation);

            return animation.StartActionAsync(_shuffleStates.FramePulse, token);
        }

        public Task ShowFinishGameAnimationAsync(CancellationToken token)
        {
            // The finish sequence waits, hides all rewards with the hide sound, hides the progress
            // panel, then blocks the crab buttons and only after that shows the new-game button.
            var waitingAction = new EmptyIntervalAction(Config.ShowInactiveRewardsDelayMs);

            var hideRevealRewardsAnimation =
                new Parallel(
                    CrabComponents.SelectArray(x => x.GetHideRewardsAction()));

            var hideProgressAction = ProgressComponent.GetHideAction();

            var blockAllCrabButtonsAction =
                new FuncAction(
                    () =>
                    {
                        CrabComponents.ForEach(c =>
                        {
                            c.BlockEvents = true;
                        });
                    });

            var showNewGameButtonAction =
                new FuncAction(
                    () =>
                    {
                        NewGameButton.ShowControls();
                    });

            var finishGameAnimation =
                new Sequence(
                    waitingAction,
                    new Parallel(
                        hideRevealRewardsAnimation,
                        new FuncAction(
                            () =>
                            {
                                _soundsView.PlayHideRewardsSound();
                            })),
                    hideProgressAction,
                    blockAllCrabButtonsAction,
                    showNewGameButtonAction);

            return finishGameAnimation.StartActionAsync(_shuffleStates.FramePulse, token);
        }

        public void ShowPickPointer(bool isExtraPick = false)
        {
            // The default false selects "pick_shell"; the start animation calls this with no
            // argument, and true gives the "pick_again" text.
            _pointerTextStates.ToState(isExtraPick ? "pick_again" : "pick_shell");
            _pointerStates.ToState("show");//Появление
        }

        public void HidePickPointer()
        {
            _pointerStates.ToState("hide");//исчезновение

        }

        public Task ShowJackpotSlotAsync(int maxPrize, int factPrize, CancellationToken token)
        {
            // The progress panel plays its jackpot slot action for the maximum and actual prize,
            // then the jackpot popup delay from Config passes before the Task completes.
            var waitingAction = new EmptyIntervalAction(Config.ShowJackpotPopupDelayMs);

            var action =
                new Sequence(
                    ProgressComponent.GetShowJackpotSlotAction(maxPrize, factPrize),
                    waitingAction);

            return action.StartActionAsync(_shuffleStates.FramePulse, token);
        }

        public void AddContentChild(Vector2D position, ContainerNode child)
        {
            Content.AddChild(child);
            // The given position is in world space. Converting it through Content places the child
            // at that world point, whatever Content's own transform is.
            child.TransformModel.Position = Content.CalculateWorldToLocal(position);
        }

        /// <summary>
        /// Order of steps: hide the new-game controls, wait, open all rewards with sound, wait with
        /// them open, hide them with sound, run the chosen shuffle, unblock the crab buttons and
        /// show the pick pointer. Crab buttons are unblocked only after the shuffle has completed.
        /// </summary>
        private AbstractAction GetStartGameAnimation(AbstractAction shuffleCrabsAnimation)
        {
            var blockNewGameButtonAction =
                new FuncAction(
                    () =>
                    {
                        NewGameButton.HideControls();
                    });

            var waitingBeforeOpenRewardsAction = new EmptyIntervalAction(Config.ShowInactiveRewardsDelayMs);

            var showRevealRewardsAnimation =
                new Parallel(
                    CrabComponents.SelectArray(x => x.GetStartGameOpenRewardsAction()));

            var playShowRewardsSound =
                new FuncAction(
                    () =>
                    {
                        _soundsView.PlayShowRewardsSound();
                    });

            var waitingWithOpenedRewardsAction = new EmptyIntervalAction(Config.ShowActiveRewardsDelayMs);

            var hideRevealRewardsAnimation =
                new Parallel(
                    CrabComponents.SelectArray(x => x.GetStartGameHideRewardsAction()));
            var playHideRewardsSound =
                new FuncAction(
                    () =>
                    {
                        _soundsView.PlayHideRewardsSound();
                    });

            var activeAllCrabButtonsAction =
                new FuncAction(
                    () =>
                    {
                        CrabComponents.ForEach(c =>
                        {
                            c.BlockEvents = false;
                        });
                    });

            var allowPickAction =
                new FuncAction(
                    () =>
                    {
                        ShowPickPointer();

                    });

            return new Sequence(
                blockNewGameButtonAction,
                waitingBeforeOpenRewardsAction,
                new Parallel(//Проигрывание  анимации открытия всех призов
                    showRevealRewardsAnimation,
                    playShowRewardsSound),
                waitingWithOpenedRewardsAction,
                new Parallel(//Проигрывание  анимации скрывания всех призов
                    hideRevealRewardsAnimation,
                    playHideRewardsSound),
                shuffleCrabsAnimation,
                activeAllCrabButtonsAction,
                allowPickAction);
        }

        private AbstractAction GetShuffleAnimation()
        {
            // Music is paused for the whole shuffle and resumed by the last step of the sequence.
            var muteBackgroundAction =
                new FuncAction(
                    () =>
                    {
                        BackgroundMusicPlayback.Pause();
                    });

            var showWaveAction =
                new FuncAction(
                    () =>
                    {
                        _shuffleStates.ToState("wave_in");
                    });

            // GetWaveInAction switches the wave view's state at once and returns nothing, so this
            // step does not wait. The StartCrabDancingDelayMs delay that follows is what holds the
            // sequence before the crabs shuffle.
            var showShuffleCrabsAction =
                new FuncAction(
                    () =>
                    {
                        _waveView.GetWaveInAction();
                    });

            var waitingBeforeShuffleAction = new EmptyIntervalAction(Config.StartCrabDancingDelayMs);

            // Every crab view's shuffle action and the "crabs_shuffle" "show" state run together
            // as one step.
            var showWaveWithShuffleAnimationAction =
                new Parallel(
                    _waveCrabViews
                        .Select(x => x.GetShuffleAction())
                        .Append(_crabsShuffleStates.ChangeStateAndWait("show"))
                        .ToArray());

            var hideWaveAction = _waveView.GetWaveOutAction();

            // Wave-out on the wave view and "wave_out" on the popup's shuffle states run together
            // and are both waited on.
            var finishHideAnimation =
                _shuffleStates.ChangeStateAndWait("wave_out");

            // Crab views return to their default state after the wave leaves, before the music
            // resumes.
            var setcrabsAnimationDefolt =
                new FuncAction(
                    () =>
                    {
                        _waveCrabViews.ForEach(w =>
                        {
                            w.SetDefault();
                        });
                    });

            var unmuteBackgroundAction =
                new FuncAction(
                    () =>
                    {
                        BackgroundMusicPlayback.Resume();
                    });

            return new Sequence(
                muteBackgroundAction,
                showWaveAction,
                showShuffleCrabsAction,
                waitingBeforeShuffleAction,
                showWaveWithShuffleAnimationAction,
                new Parallel(
                    hideWaveAction,
                    finishHideAnimation),
                setcrabsAnimationDefolt,
                unmuteBackgroundAction);
        }

        /// <summary>
        /// The popup's shuffle state is set to "wave_in_out_quick" at once, the wave view's quick
        /// action is awaited, and then the shuffle state goes to "no_animation". The music is left
        /// untouched here.
        /// </summary>
        private AbstractAction GetQuickWaveInOutAnimation()
        {
            var showWaveAction =
                new FuncAction(
                    () =>
                    {
                        _shuffleStates.ToState("wave_in_out_quick");
                    });
            var showShuffleCrabsAction = _waveView.GetQuickWaveInOutAction();

            var hideShuffleCrabsAction = new FuncAction(
                    () =>
                    {
                        _shuffleStates.ToState("no_animation");
                    });
            return new Sequence(
                showWaveAction,
                showShuffleCrabsAction,
                hideShuffleCrabsAction);
        }
    }
}
