/*
 * Runs the pick-pack minigame popup screen. The constructor finds named nodes and state holders in
 * the scene and wraps them in components: per-pack balance tooltips, an info tooltip, the timer,
 * the album, the balance and the sound player. Most public methods then move those holders between
 * named animation states, either at once with ToState or as an awaitable with ToStateAsync or
 * ChangeStateAndWait. Pack views and stage indicators are added from outside and placed into
 * placeholder nodes found by id format, and their button clicks are re-raised as this view's own
 * events. While a fast-forward manager is attached, any touch passing through the input manager
 * starts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.PickPack.Views
{
    internal class MinigameView : PopupViewBase<Unit>, IMinigameView
    {
        /// <summary>
        /// The first balance tooltip node is looked up with index 1, and dictionary keys use the
        /// same base.
        /// </summary>
        private const int TooltipStartId = 1;
        private const string BalanceTooltipNameFormat = "balance_tooltip_{0}";
        private const string PackRevealFormat = "pack_{0}_reveal_ph";
        private const string PackPlaceholderNodeIdFormat = "pack_{0}_ph";
        private const string StageIndicatorNodeIdFormat = "stage_{0}";
        private const string ShowClickAnimationStateNameFormat = "show_click_{0}";
        private const string StaticRoundStateName = "static_round";
        private const string AppearRoundStateName = "appear_round";
        /// <summary>
        /// Keyed by pack id. ShowOutOfBalanceTooltip looks tooltips up by the pack id it receives.
        /// </summary>
        private readonly IDictionary<int, PickPackTooltipComponent> _tooltipComponents = new Dictionary<int, PickPackTooltipComponent>();
        private readonly TooltipComponent _infoTooltip;
        private readonly InputManager _inputManager;
        private readonly IDictionary<int, IStageIndicatorView> _stageIndicators = new Dictionary<int, IStageIndicatorView>();
        private readonly IDictionary<int, IPackView> _packs = new Dictionary<int, IPackView>();
        private readonly AbstractButtonNode _tutorialButtonNode;
        private readonly AbstractButtonNode _backButtonNode;
        private readonly AbstractButtonNode _closeButtonNode;
        private readonly IControlComponentHolder _overlayStates;
        private readonly IControlComponentHolder _minigameStates;
        private readonly IControlComponentHolder _clickStates;
        private readonly IControlComponentHolder _dashboardStates;
        private readonly IControlComponentHolder _stagesStates;
        private readonly IControlComponentHolder _packsStates;
        private readonly IControlComponentHolder _roundStates;
        private readonly AbstractTextRendererNode _roundTextNode;
        /// <summary>
        /// Null until SetFastForwardManager is called, and set back to null when the disposable it
        /// returns is disposed. OnInputPropagatingEvent checks this before starting fast-forward.
        /// </summary>
        private IFastForwardManager _fastForwardManager;

        public MinigameView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager, Func<AbstractNode, IPickPackSoundPlayer> soundPlayerFactory)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", false), contentManager)
        {
            _inputManager = inputManager;
            // Pairs the i-th node found with key i + TooltipStartId, so the first node gets key 1
            // and the second gets key 2. These keys are then used as pack ids.
            foreach (var indexAndTooltipNode in _rootNode.FindByIndexFormat<ControlNode>(BalanceTooltipNameFormat, TooltipStartId).Select((node, i) => (node, i + TooltipStartId)))
            {
                _tooltipComponents.Add(indexAndTooltipNode.Item2, new PickPackTooltipComponent(inputManager, indexAndTooltipNode.node, indexAndTooltipNode.node));
            }

            var infoTooltipNode = rootNode.FindByIdAndVerify<ControlNode>("bonus_tooltip");
            _infoTooltip = new TooltipComponent(inputManager, infoTooltipNode, infoTooltipNode);
            _roundTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_tf");
            _roundStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("round_cont");
            _stagesStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("stage_cont");
            _dashboardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("dashboard_cont");
            _overlayStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("black_screen");
            _minigameStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("minigame_cont");
            _clickStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("click_animation_cont");
            _packsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("packs_states");

            PackOpenDestinationNode = rootNode.FindByIdAndVerify<AbstractNode>("pack_open_ph");
            FramePulse = rootNode.GetFramePulse();

            EventRewardComponent = rootNode.FindAndWrapWithRewardsComponent("event_reward_cont");
            Timer = new PickPackTimerCountdownComponent(rootNode);
            Album = new AlbumComponent(rootNode, rootNode.FindByIdAndVerify<ContainerNode>("album_ph"), rootNode.FindByIdAndVerify<ProgressBarNode>("bg_progress"), rootNode.FindByIdAndVerify<ProgressBarNode>("bushes_progress"));
            Balance = new BalanceComponent(rootNode.FindByIdAndVerify<AbstractNode>("balance_cont"));
            SoundPlayer = soundPlayerFactory(rootNode.FindByIdAndVerify<AbstractNode>("sounds_cont"));

            _tutorialButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("tutorial_btn");
            // The lambda reads the event field at click time, so it reaches handlers subscribed
            // after construction. Passing the event's current delegate directly would capture only
            // the empty initial handler.
            _tutorialButtonNode.Clicked += () => RulesPageButtonClicked();
            _backButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn");
            _backButtonNode.Clicked += () => CloseAlbumButtonClicked();
            _closeButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            // These base calls set up close and back handling. BlockNavigation and
            // UnblockNavigation later switch back handling off and on.
            HandleCloseButton(_closeButtonNode);
            HandleBackButton();
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action<int> PackPurchaseRequested = a => { };
        public event Action PackInfoButtonClicked = () => { };
        public event Action RulesPageButtonClicked = () => { };
        public event Action CloseAlbumButtonClicked = () => { };
        public IAlbumComponent Album { get; }
        public IFramePulse FramePulse { get; }
        public IPickPackTimerCountdownComponent Timer { get; }
        public IRewardsComponent EventRewardComponent { get; }
        public IBalanceComponent Balance { get; }
        /// <summary>
        /// Returns a fresh read-only wrapper over the live dictionary on each access, so callers
        /// see later adds and removes but cannot change the collection.
        /// </summary>
        public IReadOnlyDictionary<int, IPackView> Packs => DictionaryExtensions.AsReadOnly(_packs);
        public IReadOnlyDictionary<int, IStageIndicatorView> StageIndicators => DictionaryExtensions.AsReadOnly(_stageIndicators);
        public AbstractNode PackOpenDestinationNode { get; }
        public IPickPackSoundPlayer SoundPlayer { get; }

        /// <summary>
        /// The returned action waits for the state change to finish, so it can be chained in an
        /// action sequence. The hide variant below works the same way.
        /// </summary>
        public AbstractAction GetShowStageIndicatorsAction()
        {
            return _stagesStates.ChangeStateAndWait("show_sets");
        }

        public AbstractAction GetHideStageIndicatorsAction()
        {
            return _stagesStates.ChangeStateAndWait("hide_sets");
        }

        /// <summary>
        /// Clears the screen before a purchase: buttons, balance, dashboard, stage indicators and
        /// packs are hidden, and the black overlay goes on screen. CompletePurchase undoes each of
        /// these steps.
        /// </summary>
        public void StartPurchase()
        {
            HidePackScreenButtons();
            HideDashboard();
            _overlayStates.ToState("on_screen");
            _stagesStates.ToState("hide_sets");
            Packs.Values.ForEach(p=>p.Hide());
        }

        public Task ShowDashboardAsync(CancellationToken token)
        {
            return _dashboardStates.ToStateAsync("appear", token);
        }

        public void HideDashboard()
        {
            _dashboardStates.ToState("hide");
        }

        public void CompletePurchase()
        {
            ShowPackScreenButtons();
            _overlayStates.ToState("off_screen");
            _stagesStates.ToState("show_sets");
            _dashboardStates.ToState("appear");
            _packs.Values.ForEach(p=>p.Show());
        }

        /// <summary>
        /// Subscribes to the manager's start event and to every propagating input event, then
        /// attaches the manager to the whole root tree. The returned disposable removes both
        /// subscriptions and clears the field, so later touches no longer start fast-forward.
        /// </summary>
        public IDisposable SetFastForwardManager(IFastForwardManager fastForwardManager)
        {
            _fastForwardManager = fastForwardManager;
            _fastForwardManager.Started += OnFastForwardStarted;
            _inputManager.PropagatingEvent += OnInputPropagatingEvent;
            _fastForwardManager.AttachAll(_rootNode);
            return new DisposableSource(() =>
            {
                _fastForwardManager.Started -= OnFastForwardStarted;
                _inputManager.PropagatingEvent -= OnInputPropagatingEvent;
                _fastForwardManager = null;
            });
        }

        public void BlockNavigation()
        {
            IgnoreBackButton();
        }

        public void UnblockNavigation()
        {
            HandleBackButton();
        }

        public Task StartAlbumOpeningTransitionAsync(CancellationToken token)
        {
            return _stagesStates.ToStateAsync("transition_to_album", token);
        }

        public Task FinishAlbumClosingTransitionAsync(CancellationToken token)
        {
            return _stagesStates.ToStateAsync("transition_to_packs", token);
        }

        public ContainerNode GetPackRevealPlaceholder(int packId)
        {
            return _rootNode.FindByIdAndVerify<ContainerNode>(string.Format(PackRevealFormat, packId));
        }

        /// <summary>
        /// Sets the round number and jumps straight to the static ribbon state with no animation.
        /// ShowRoundRibbonAsync plays the appear animation instead.
        /// </summary>
        public void SetRoundRibbon(int round)
        {
            _roundTextNode.SetText(round.ToCommaSeparatedString());
            _roundStates.ToState(StaticRoundStateName);
        }

        public Task ShowRoundRibbonAsync(int round, CancellationToken token)
        {
            _roundTextNode.SetText(round.ToCommaSeparatedString());
            return _roundStates.ToStateAsync(AppearRoundStateName, token);
        }

        public void UpdateStageIndicatorsStates(IReadOnlyList<StageModel> stages)
        {
            // Matches indicators to stages by their position in the dictionary's enumeration, not
            // by indicator id. The stages list therefore needs at least as many entries as there
            // are indicators. An indicator shows as new only when its stage has new stickers and
            // is not about to play its completion animation.
            StageIndicators.Values.ForEach((s, i) => s.SetNewIndicationState(stages[i].ContainsNewStickers && !stages[i].ShowCompleteAnimation));
        }

        public void ShowOutOfBalanceTooltip(int packId, int missingPoints)
        {
            // A pack id with no balance tooltip is silently ignored.
            if (_tooltipComponents.TryGetValue(packId, out var tooltipComponent1))
            {
                tooltipComponent1.SetMissingPoints(missingPoints);
                tooltipComponent1.Show();
            }
        }

        public void ShowInfoTooltip(int duration, CancellationToken token)
        {
            // The returned task is not awaited, so this returns at once. The tooltip stays up for
            // the given duration on the view's frame pulse unless the token cancels it first.
            _infoTooltip.ShowForAsync(duration, FramePulse, token).AvoidUnobserved();
        }

        /// <summary>
        /// Blocks back navigation, the stage indicator buttons and every pack's buttons.
        /// UnblockControls releases the same three groups.
        /// </summary>
        public void BlockControls()
        {
            BlockNavigation();
            BlockStageIndicators();
            _packs.Values.ForEach(p => p.BlockButtons());
        }

        public void UnblockControls()
        {
            UnblockStageIndicators();
            UnblockNavigation();
            _packs.Values.ForEach(p => p.UnblockButtons());
        }

        /// <summary>
        /// Also shows the balance display alongside the close and tutorial buttons, so it is paired
        /// with HidePackScreenButtons.
        /// </summary>
        public void ShowPackScreenButtons()
        {
            ShowButton(_closeButtonNode);
            ShowButton(_tutorialButtonNode);
            Balance.Show();
        }

        public void HidePackScreenButtons()
        {
            HideButton(_closeButtonNode);
            HideButton(_tutorialButtonNode);
            Balance.Hide();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate pack id. The view is then parented under the
        /// placeholder named "pack_{id}_ph", so that node must exist for each pack id added.
        /// </summary>
        public void AddPackView([ValidatedNotNull] IPackView packView)
        {
            packView.PurchaseButtonClicked += OnPurchaseButtonClicked;
            packView.InfoButtonClicked += OnInfoButtonClicked;
            _packs.Add(packView.Id, packView);
            GetPackPlaceholder(packView.Id).AddChild(packView);
        }

        /// <summary>
        /// An unknown id does nothing. Otherwise handlers are detached before the view is removed
        /// from the tree with disposal and dropped from the dictionary.
        /// </summary>
        public void RemovePackView(int id)
        {
            if (_packs.TryGetValue(id, out var packView))
            {
                packView.PurchaseButtonClicked -= OnPurchaseButtonClicked;
                packView.InfoButtonClicked -= OnInfoButtonClicked;
                packView.RemoveFromParent(ComponentRemoveMode.DisposeBeforeDestroy);
                _packs.Remove(id);
            }
        }

        /// <summary>
        /// The view goes into the container "stage_{id}". The id also becomes the dictionary key,
        /// and Add throws if it is already present.
        /// </summary>
        public void AddStageIndicatorView(int id, [ValidatedNotNull] IStageIndicatorView widgetView)
        {
            _rootNode.FindByIdAndVerify<ContainerNode>(string.Format(StageIndicatorNodeIdFormat, id)).AddChild(widgetView);
            _stageIndicators.Add(id, widgetView);
        }

        public Task OpenAlbumAsync(CancellationToken token)
        {
            return _minigameStates.ToStateAsync("move_in", token);
        }

        public Task CloseAlbumAsync(CancellationToken token)
        {
            return _minigameStates.ToStateAsync("move_out", token);
        }

        public Task HidePacksAsync(CancellationToken token)
        {
            return _packsStates.ToStateAsync("hide", token);
        }

        public Task ShowPacksAsync(CancellationToken token)
        {
            return _packsStates.ToStateAsync("appear", token);
        }

        /// <summary>
        /// Plays the click animation state for the given pack, for example "show_click_2" for pack
        /// 2.
        /// </summary>
        public void ShowClickAnimation(int packId)
        {
            _clickStates.ToState(string.Format(ShowClickAnimationStateNameFormat, packId));
        }

        public void ShowBackButton()
        {
            ShowButton(_backButtonNode);
        }

        public void HideBackButton()
        {
            HideButton(_backButtonNode);
        }

        public void BlockStageIndicators()
        {
            _stageIndicators.Values.ForEach(v => v.BlockButton());
        }

        public void UnblockStageIndicators()
        {
            _stageIndicators.Values.ForEach(v => v.UnblockButton());
        }

        /// <summary>
        /// If the album is open and cancelling is not currently blocked, back closes the album
        /// through CloseAlbumButtonClicked. It then returns CannotCancel, so the base does not
        /// close the popup itself.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            if (CancelResult != CancelResult.CannotCancel && Album.IsOpened)
            {
                CloseAlbumButtonClicked();
                return CancelResult.CannotCancel;
            }

            return base.OnBackButton();
        }

        protected override void OnDispose()
        {
            // Detaches the purchase handler from each remaining pack and disposes the timer and
            // album before the base disposal runs.
            _packs.Values.ForEach(p => p.PurchaseButtonClicked -= OnPurchaseButtonClicked);
            Timer.Dispose();
            Album.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The pack passes itself to the handler, and its id is what PackPurchaseRequested carries
        /// to subscribers.
        /// </summary>
        private void OnPurchaseButtonClicked([ValidatedNotNull] IPackView packView)
        {
            PackPurchaseRequested(packView.Id);
        }

        private void OnInfoButtonClicked()
        {
            PackInfoButtonClicked();
        }

        private ContainerNode GetPackPlaceholder(int packId)
        {
            return _rootNode.FindByIdAndVerify<ContainerNode>(string.Format(PackPlaceholderNodeIdFormat, packId));
        }

        private void OnFastForwardStarted(float modifier)
        {
            SoundPlayer.PlayFastForwardSound();
        }

        private static void HideButton([Required] AbstractButtonNode button)
        {
            // Blocking events together with the hide state means a hidden button takes no clicks.
            // ShowButton reverses both settings.
            button.BlockEvents = true;
            button.ToState("hide");
        }

        private static void ShowButton([Required] AbstractButtonNode button)
        {
            button.BlockEvents = false;
            button.ToState("appear");
        }

        /// <summary>
        /// Only touch events count, and only while a manager is attached. The touch starts
        /// fast-forward and is marked accepted here.
        /// </summary>
        private void OnInputPropagatingEvent(Event e)
        {
            if (e is TouchEvent && _fastForwardManager != null)
            {
                _fastForwardManager.Start();
                e.Accept();
            }
        }
    }
}
