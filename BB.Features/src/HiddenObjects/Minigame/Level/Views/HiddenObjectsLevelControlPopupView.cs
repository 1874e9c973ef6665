/*
 * Main in-level popup that hosts the level scene inside a placeholder driven by a touch and wheel
 * transform interactor. Around the scene it holds the slot components, progress text, timers,
 * hints, music, and short-lived penalty and reward overlays. The constructor resolves nodes and
 * forwards background touches as BackgroundClicked. ConfigureInteractions and SetLevelView must
 * both run before ActivateControls or DeactivateControls, which use the interactor and LevelView.
 * Overlays are added as the last children of the level placeholder at local coordinates, and
 * disposing the returned handle removes them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Minigame.Level.Units;
using BB.Features.HiddenObjects.Minigame.Sounds;
using BB.Features.HiddenObjects.Tutorial.Common;
using BB.Features.SaveUpGame;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Utils.TransformInteractions;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal class HiddenObjectsLevelControlPopupView : PopupViewBase<Unit>, IHiddenObjectsLevelControlPopupView, IHiddenObjectsTutorialLevelElementsHolder
    {
        /// <summary>
        /// The empty default handler lets the event be invoked without a null check.
        /// </summary>
        public event Action<Point> BackgroundClicked = _ => { };

        private readonly ITransformInteractorFactory _transformInteractorFactory;
        private readonly ContainerNode _levelPlaceholder;
        private readonly ContainerNode _levelPlaceholderWrapper;
        private readonly List<IHiddenObjectsSlotComponent> _itemDescriptionComponents;
        private readonly AbstractTextRendererNode _progressTextNode;

        private readonly TouchableWidgetComponent _touchableWidgetComponent;

        private readonly IControlComponentHolder _sceneStates;
        private readonly IControlComponentHolder _flowStates;
        private readonly IControlComponentHolder _targetStates;

        /// <summary>
        /// Null until ConfigureInteractions builds it.
        /// </summary>
        private ITransformInteractor _transformInteractor;

        public HiddenObjectsLevelControlPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, ITransformInteractorFactory transformInteractorFactory) : base(rootNode, contentManager)
        {
            _transformInteractorFactory = transformInteractorFactory;

            _levelPlaceholderWrapper = rootNode.FindByIdAndVerify<ContainerNode>("level_ph_wrapper");
            _levelPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("level_ph");

            _itemDescriptionComponents = rootNode.CreateList<IHiddenObjectsSlotComponent>("slot_", (id, node) => new HiddenObjectsSlotComponent(id, node));

            _progressTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_items");

            _sceneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scene_control");
            _flowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flow_states");
            _targetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("items_title");

            LoadingTimerComponent = new HiddenObjectsLoadingTimerComponent(rootNode);
            RoundTimerComponent = new HiddenObjectsRoundTimerComponent(rootNode);
            HintsComponent = new HiddenObjectsHintsComponent(rootNode);

            BackgroundMusicPlayback = new HiddenObjectsSoundPlayer(rootNode);

            _touchableWidgetComponent = new TouchableWidgetComponent(rootNode.FindByIdAndVerify<WidgetNode>("background_btn"));
            // Background touches are re-raised unchanged with their point, so listeners never
            // subscribe to the widget directly.
            _touchableWidgetComponent.Clicked += e =>
            {
                BackgroundClicked.Invoke(e);
            };

            MiniGameUtils.AddProgressBarScale(rootNode);

            IgnoreBackButton();
        }

        public IHiddenObjectsLevelView LevelView { get; private set; }

        public IReadOnlyList<IHiddenObjectsSlotComponent> SlotComponents => _itemDescriptionComponents;

        public IHiddenObjectsTimerComponent LoadingTimerComponent { get; }

        public IHiddenObjectsRoundTimerComponent RoundTimerComponent { get; }

        public IHiddenObjectsHintsComponent HintsComponent { get; }

        public IFramePulse FramePulse => _sceneStates.FramePulse;

        public Features.Infra.Coordinators.IMusicPlayback BackgroundMusicPlayback { get; }

        /// <summary>
        /// These three properties call FindByIdAndVerify on every read instead of caching the node.
        /// </summary>
        public AbstractNode SlotsNode => _rootNode.FindByIdAndVerify<AbstractNode>("slots_container");
        public AbstractNode TimerNode => _rootNode.FindByIdAndVerify<AbstractNode>("timer_cont");
        public AbstractNode HintsNode => _rootNode.FindByIdAndVerify<AbstractNode>("hint_container");

        public void ShowRoundPreloader(bool fromFade)
        {
            _flowStates.ToState(fromFade ? "show_fade_preloader" : "show_preloader");
        }

        public void ShowRound()
        {
            _flowStates.ToState("show_round");
        }

        public Task ShowFadeAsync()
        {
            return _flowStates.ToStateAsync("show_fade");
        }

        public void ConfigureInteractions(int touchThreshold, float touchZoomCoefficient, float wheelZoomCoefficient, int touchMoveStartTime, float touchMoveThreshold, float maxScale)
        {
            // Touch zoom and wheel zoom are both bounded between scale 1 and maxScale. The
            // interactor is built over the level placeholder and its wrapper.
            _transformInteractor = _transformInteractorFactory
                .CreateBuilder(_levelPlaceholder, _levelPlaceholderWrapper)
                .WithTouchZoom(touchZoomCoefficient, 1, maxScale)
                .WithWheelZoom(true, wheelZoomCoefficient, 1, maxScale)
                .WithTouchMove(touchMoveStartTime, touchMoveThreshold)
                .Build();

            // The interactor is registered with AddOwnership as soon as it is built.
            AddOwnership(_transformInteractor);

            _transformInteractor.UsingInteractionsChanged += t =>
            {
                // Once a pan or pinch-zoom begins, the background widget is untouched, so a drag
                // or pinch does not go on to raise BackgroundClicked.
                if (t.In(TransformInteractionType.TouchMoving, TransformInteractionType.TouchZooming))
                {
                    _touchableWidgetComponent.Untouch();
                }
            };
        }

        public void SetLevelView(IHiddenObjectsLevelView levelView)
        {
            LevelView = levelView;
            // The level view becomes a child of the same placeholder that later holds the
            // overlays, so the overlays share its transform.
            _levelPlaceholder.AddChild(levelView);
        }

        public void SetProgress(int currentValue, int totalValue)
        {
            // SetProgress(3, 5) plays "anim" and shows "3/5", and SetProgress(5, 5) plays
            // "anim_completed". With 0 only the text "0/5" is set and no animation runs.
            if (currentValue > 0)
            {
                _targetStates.ToState(currentValue == totalValue ? "anim_completed" : "anim");
            }

            _progressTextNode.SetText($"{currentValue}/{totalValue}");
        }

        public IDisposable AddPenaltyView(IHiddenObjectsPenaltyView penaltyView, Vector2D position)
        {
            _levelPlaceholder.AddChildAsLast(penaltyView);

            // The incoming position is in world space. It is converted into placeholder-local
            // space for placement, but the world value is what GetPenaltyLocation compares.
            var translatedPoint = _levelPlaceholder.CalculateWorldToLocal(position);
            penaltyView.SetPosition(translatedPoint);
            penaltyView.SetPenaltyLocation(GetPenaltyLocation(position));

            // The caller owns the returned handle, and disposing it detaches the overlay from the
            // placeholder.
            return new DisposableSource(() => _levelPlaceholder.RemoveChild(penaltyView, ComponentRemoveMode.RemoveFromParent));
        }

        public IDisposable AddInstantRewardsView(IHiddenObjectsInstantRewardsView instantRewardsView, Vector2D position)
        {
            _levelPlaceholder.AddChildAsLast(instantRewardsView);
            instantRewardsView.SetPosition(_levelPlaceholder.CalculateWorldToLocal(position));
            return new DisposableSource(() => _levelPlaceholder.RemoveChild(instantRewardsView, ComponentRemoveMode.RemoveFromParent));
        }

        /// <summary>
        /// Enables the background widget, the interactor, the level items and the hints, and
        /// DeactivateControls reverses each of them.
        /// </summary>
        public void ActivateControls()
        {
            _touchableWidgetComponent.IsEnabled = true;
            _transformInteractor.IsActive = true;

            LevelView.ActivateControls();

            HintsComponent.Enable();
        }

        public void DeactivateControls()
        {
            _touchableWidgetComponent.IsEnabled = false;
            _transformInteractor.IsActive = false;

            LevelView.DeactivateControls();

            HintsComponent.Disable();
        }

        public Task HideAsync()
        {
            return _sceneStates.ToStateAsync("exit_anim");
        }

        private PenaltyLabelLocation GetPenaltyLocation(Vector2D position)
        {
            // The halves are measured from the content bounds' width and height, starting at zero.
            var bounds = Content.BoundingRect;

            // The label goes toward the opposite half horizontally. With bounds 1000x800, point
            // (200,100) gives DownRight and point (800,700) gives UpLeft. A point exactly on a
            // midline counts as the left or lower-Y half.
            if (position.X <= bounds.Width / 2f)
            {
                return position.Y <= bounds.Height / 2f ? PenaltyLabelLocation.DownRight : PenaltyLabelLocation.UpRight;
            }

            return position.Y <= bounds.Height / 2f ? PenaltyLabelLocation.DownLeft : PenaltyLabelLocation.UpLeft;
        }
    }
}
