/*
 * Drives the dish panel of a chef popup: it looks up named nodes under the root, sets the make
 * button, lock, plate and dish states from a view model, and plays the cooking, checkmark, fade
 * and progress-fly animations by switching named states. ShowDish must run before the cooking
 * animations, because it sets IsSpecialDish and the animation state names they use. Lightning mode
 * swaps in the quick state names and raises the time scale node to 1.5; the end-of-cooking methods
 * set it back to 1. The view model below picks the cook animation type and whether the plate is
 * golden.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Resources.Remote;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefDishComponent : IChefDishComponent, IChefDishCookingFlowAnimator, IChefDishTutorialView
    {
        /// <summary>
        /// The fade overlay animates between 0 and 0.8, and each fade runs for this duration value
        /// passed to the interpolate action.
        /// </summary>
        private const float FadeNodeMaxFade = 0.8f;
        private const float FadeNodeMinFade = 0f;
        private const int FadeNodeAnimationDuration = 500;
        private const float NormalAnimationSpeed = 1f;
        private const float LightningAnimationSpeed = 1.5f;
        
        private readonly IUiFactory _uiFactory;
        private readonly ButtonNode _makeButton;
        private readonly ButtonNode _disabledMakeButton;
        private readonly TimeScaleModelNode _timeScaleNode;
        private readonly ControlNode _dishNode;
        private readonly IControlComponentHolder _dishPlate;
        private readonly FadeNode _fadeNode;
        private readonly IControlComponentHolder _lockStates;
        private readonly RemoteResourceNode<RemoteResourceContentView> _descriptionDishRemoteResourceNode;
        private readonly RemoteResourceNode<IChefDishView> _dishRemoteResourceNode;
        private readonly IControlComponentHolder _tutorialLightswape;
        
        /// <summary>
        /// Both events start with empty handlers, so the button lambdas can invoke them without a
        /// null check.
        /// </summary>
        public event Action CookClicked = () => { };
        public event Action DisabledCookClicked = () => { };
        /// <summary>
        /// Each animation method reads this when it is called, so toggling between calls changes
        /// which state names the later calls use.
        /// </summary>
        protected bool LightningModeEnabled;
        
        /// <summary>
        /// Every lookup uses FindByIdAndVerify on a fixed id, so the root must contain all of these
        /// nodes.
        /// </summary>
        public ChefDishComponent(ContainerNode rootNode, IUiFactory uiFactory, IRemoteResourceLoader loader)
        {
            _uiFactory = uiFactory;
            FlyAnimationsCanvas = rootNode.FindByIdAndVerify<ContainerNode>("reward_from");
            _dishNode = rootNode.FindByIdAndVerify<ControlNode>("dish_mc");
            _dishPlate = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_plate");
            _timeScaleNode = rootNode.FindByIdAndVerify<TimeScaleModelNode>("cook_speed");
            _lockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_lock");
            _tutorialLightswape = rootNode.FindByIdAndVerify<IControlComponentHolder>("quick_lightswipe");
            
            var descriptionDishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("description_dish_placeholder");
            _descriptionDishRemoteResourceNode = CreateAndAddRemoteResourceNode<RemoteResourceContentView>(descriptionDishPlaceholder, loader);
            var currentDishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("current_dish_placeholder");
            _dishRemoteResourceNode = CreateAndAddRemoteResourceNode<IChefDishView>(currentDishPlaceholder, loader);
            // OnDishViewLoaded reads IsSpecialDish, which ShowDish sets before it assigns the
            // image path.
            _dishRemoteResourceNode.ViewLoaded += OnDishViewLoaded;
            
            _makeButton = rootNode.FindByIdAndVerify<ButtonNode>("btn_make");
            _fadeNode = new FadeNode(rootNode.Game, FadeNodeMaxFade);
            rootNode.FindByIdAndVerify<ContainerNode>("bg_fade").AddChild(_fadeNode);
            _makeButton.Clicked += () => CookClicked();
            // This second button shares the make button's touchable area and raises
            // DisabledCookClicked; ShowDish hides it unless the dish is unlocked and not ready to
            // cook.
            _disabledMakeButton = new ButtonNode(rootNode.Game);
            _disabledMakeButton.TouchableArea = _makeButton.TouchableArea;
            _disabledMakeButton.Clicked += () => DisabledCookClicked();
            _makeButton.AddChildAsLast(_disabledMakeButton);
            // Registered as an ownership of the make button so that the child is removed together
            // with the make button.
            var disabledButtonOwner = new DisposableSource(() => _makeButton.RemoveChild(_disabledMakeButton));
            _makeButton.AddOwnership(disabledButtonOwner);
        }

        protected bool IsSpecialDish { get; private set; }
        
        public ContainerNode FlyAnimationsCanvas { get; }
        
        /// <summary>
        /// Builds the view used by FlyProgressAnimationAsync and returns this for chaining; the fly
        /// animation needs it to have been called first.
        /// </summary>
        public IChefDishComponent WithFlyProgressView(string path)
        {
            _flyProgressView = _uiFactory.Create<UiControl>(path);
            return this;
        }
        
        /// <summary>
        /// Removing with Dispose mode already disposes an attached view, so the early return
        /// prevents disposing it twice. A detached view is disposed directly, and a null view, when
        /// WithFlyProgressView never ran, is skipped.
        /// </summary>
        public void Dispose()
        {
            if (_flyProgressView != null)
            {
                if (_flyProgressView.HasParent())
                {
                    _flyProgressView.RemoveFromParent(ComponentRemoveMode.Dispose);
                    return;
                }
                _flyProgressView.Dispose();
            }
        }

        /// <summary>
        /// Example: a Secret animation type gives "anim_cook_gf_dish_secret_category" and
        /// "anim_back_gf_dish_secret_category", and its quick names use "_quick", such as
        /// "anim_cook_quick". A Regular type has an empty postfix, so its names are "anim_cook",
        /// "anim_back" and "anim_back_completed".
        /// </summary>
        public void ShowDish(ChefDishComponentViewModel viewModel)
        {
            IsSpecialDish = viewModel.DishModel.Type == DishType.Special;
            
            string checkmarkAnimationPostfix = GetCookAnimationStatePostfix(viewModel.CookAnimationType);
            _cookingStartAnimationStateName = $"anim_cook{checkmarkAnimationPostfix}";
            _cookingEndAnimationStateName = $"anim_back{checkmarkAnimationPostfix}";
            _lastDishCookingAnimationStateName = $"anim_back_completed{checkmarkAnimationPostfix}";

            string quickCheckmarkPostfix = GetQuickCookAnimationStatePostfix(viewModel.CookAnimationType);
            _cookingStartQuickAnimationStateName = $"anim_cook{quickCheckmarkPostfix}";
            _cookingEndQuickAnimationStateName = $"anim_back{quickCheckmarkPostfix}";
            _lastDishCookingQuickAnimationStateName = $"anim_back_completed{quickCheckmarkPostfix}";
            
            _fadeNode.Visible = false;
            bool readyToCook = viewModel.DishModel.ReadyToCook;
            // A dish with no category counts as unlocked.
            bool isLocked = viewModel.DishModel.Category?.IsLocked ?? false;
            // A locked dish hides the button whatever its readiness. An unlocked ready dish shows
            // "up", and an unlocked dish that is not ready shows "disabled", with the overlay
            // button visible to catch taps.
            string makeButtonToState = isLocked ? "hide" :
                readyToCook ? "up" : "disabled";
            _makeButton.ToState(makeButtonToState);
            _disabledMakeButton.Hidden = isLocked || readyToCook;
            _lockStates.ToState(isLocked ? "on" : "off");

            UpdateDishImages(viewModel);
            UpdateDishAppearingState(viewModel);
            
            // The view model sets IsGoldenPlate only for dishes in a secret category.
            _dishPlate.ToState(viewModel.IsGoldenPlate ? "golden" : "regular");
        }
        
        /// <summary>
        /// These awaitable fades start from fixed values rather than the current Fade value.
        /// </summary>
        public Task BackgroundFadeInAsync()
        {
            return AnimateFadeAsync(FadeNodeMinFade, FadeNodeMaxFade);
        }
        
        public Task BackgroundFadeOutAsync() 
        {
            return AnimateFadeAsync(FadeNodeMaxFade, FadeNodeMinFade);
        }

        /// <summary>
        /// The special view animation starts first and is awaited together with the dish state. In
        /// lightning mode the overlay is not shown and the time scale stays at 1.5 until an end
        /// method resets it. In normal mode the fade-in starts without being awaited.
        /// </summary>
        public Task AnimateCookingStartAsync()
        {
            var specialDishViewTask = _specialDishView != null ? _specialDishView.AnimateStartCookingAsync() : Task.CompletedTask;
            if (LightningModeEnabled)
            {
                _timeScaleNode.TimeScaleModel.TimeScale = LightningAnimationSpeed;
                return Task.WhenAll(
                    specialDishViewTask,
                    _dishNode.ToStateAsync(_cookingStartQuickAnimationStateName)
                );
            }
            _fadeNode.Visible = true;
            AnimateFade(FadeNodeMinFade, FadeNodeMaxFade);
            return Task.WhenAll(
                specialDishViewTask,
                _dishNode.ToStateAsync(_cookingStartAnimationStateName)
            );
        }
        
        public Task HideMakeButtonAsync()
        {
            return _makeButton.ToStateAsync("fade_anim");
        }

        /// <summary>
        /// Special dishes skip this step. In lightning mode the time scale is reset to normal only
        /// after the quick state has finished.
        /// </summary>
        public async Task AnimateCookingEndAfterFlyingProgressAsync()
        {
            if (IsSpecialDish)
            {
                return;
            }
            if (LightningModeEnabled)
            {
                await _dishNode.ToStateAsync("anim_after_progress_fly_quick");
                _timeScaleNode.TimeScaleModel.TimeScale = NormalAnimationSpeed;
                return;
            }
            await _dishNode.ToStateAsync("anim_after_progress_fly");
        }

        /// <summary>
        /// In lightning mode the time scale is restored only after both the special view and the
        /// dish node finish. In normal mode the overlay fade-out runs alongside without being
        /// awaited.
        /// </summary>
        public async Task AnimateCookingEndAsync()
        {
            var specialDishViewTask = _specialDishView != null ? _specialDishView.AnimateEndCookingAsync() : Task.CompletedTask;
            if (LightningModeEnabled)
            {
                await Task.WhenAll(
                    specialDishViewTask,
                    _dishNode.ToStateAsync(_cookingEndQuickAnimationStateName)
                );
                _timeScaleNode.TimeScaleModel.TimeScale = NormalAnimationSpeed;
                return;
            }
            AnimateFade(FadeNodeMaxFade, FadeNodeMinFade);
            await Task.WhenAll(
                specialDishViewTask,
                _dishNode.ToStateAsync(_cookingEndAnimationStateName)
            );
        }

        /// <summary>
        /// Selects one of four states from IsSpecialDish and lightning mode.
        /// </summary>
        public Task AnimateLastMenuDishCookingCheckmarkAsync()
        {
            return IsSpecialDish ? 
                _dishNode.ToStateAsync(LightningModeEnabled ? "anim_checkmark_last_completed_special_quick" : "anim_checkmark_last_completed_special") :
                _dishNode.ToStateAsync(LightningModeEnabled ? "anim_checkmark_last_completed_quick" : "anim_checkmark_last_completed");
        }

        public Task AnimateSpecialDishCookingCheckmarkAsync()
        {
            return _dishNode.ToStateAsync(LightningModeEnabled ? "anim_checkmark_completed_special_quick" : "anim_checkmark_completed_special");
        }
        
        /// <summary>
        /// Uses the names built in ShowDish, so it depends on ShowDish having run for the current
        /// dish.
        /// </summary>
        public Task AnimateLastDishCookingHideAsync()
        {
            return _dishNode.ToStateAsync(LightningModeEnabled ? _lastDishCookingQuickAnimationStateName : _lastDishCookingAnimationStateName);
        }

        public void BlockUserEvents(bool locked)
        {
            _makeButton.BlockEvents = locked;
        }

        public void ToggleLightningMode(bool enabled)
        {
            LightningModeEnabled = enabled;
        }

        /// <summary>
        /// Makes the overlay visible without animating it, so it shows at whatever Fade value was
        /// last set.
        /// </summary>
        public void ShowDefault()
        {
            _fadeNode.Visible = true;
            _dishNode.ToState("default");
            _makeButton.ToState("hide");
        }

        /// <summary>
        /// A special dish plays the full cooking-end animation here, which in lightning mode also
        /// resets the time scale. A regular dish fades out the overlay and plays the fly-start
        /// state, leaving the reset to AnimateCookingEndAfterFlyingProgressAsync. Cancellation is
        /// checked only after this first stage; the fly itself also receives the token.
        /// </summary>
        public async Task PlayFlyProgressAnimationAsync(ContainerNode toNode, CancellationToken token)
        {
            if (IsSpecialDish)
            {
                await AnimateCookingEndAsync();
            }
            else
            {
                AnimateFade(FadeNodeMaxFade, FadeNodeMinFade);
                if (LightningModeEnabled)
                {
                    await _dishNode.ToStateAsync("anim_progress_fly_start_quick");
                }
                else
                {
                    await _dishNode.ToStateAsync("anim_progress_fly_start");
                }
            }
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await FlyProgressAnimationAsync(toNode, token);
        }

        public Task UnlockSecretCategoryAsync()
        {
            return _dishNode.ToStateAsync("category_7_animated");
        }

        public IDisposable HighlightMakeButton(DedicatedRenderNode dedicatedRenderer)
        {
            return dedicatedRenderer.HighlightWidgets(_makeButton);
        }
        
        /// <summary>
        /// The returned disposable ends both highlights, the button first and then the dish.
        /// </summary>
        public IDisposable HighlightMakeButtonAndDish(DedicatedRenderNode dedicatedRenderer)
        {
            var buttonHighlight = dedicatedRenderer.HighlightWidgets(_makeButton);
            var dishHighlight = dedicatedRenderer.Highlight(_dishNode);

            return new DisposableSource(() =>
            {
                buttonHighlight.Dispose();
                dishHighlight.Dispose();
            });
        }

        /// <summary>
        /// onClick stays registered only inside the using block. The method completes on the next
        /// Clicked event or on cancellation, and it leaves the lightswipe hint in its "show" state.
        /// </summary>
        public async Task WaitForClickOnMakeButtonAsync(Action onClick, CancellationToken token)
        {
            using (_makeButton.RegisterClickHandler(onClick))
            {
                _tutorialLightswape.ToState("show");
                await TaskUtils.FromEvent(a => _makeButton.Clicked += a, a => _makeButton.Clicked -= a, token);
            }
        }
        
        /// <summary>
        /// Both remote nodes load the same image path; the dish node then raises ViewLoaded, which
        /// OnDishViewLoaded handles.
        /// </summary>
        private void UpdateDishImages(ChefDishComponentViewModel viewModel)
        {
            _descriptionDishRemoteResourceNode.Path = viewModel.ImagePath;
            _dishRemoteResourceNode.Path = viewModel.ImagePath;
        }

        /// <summary>
        /// ShowDish fills these; the normal and quick sets differ only in their postfix.
        /// </summary>
        private string _cookingStartAnimationStateName;
        private string _cookingEndAnimationStateName;
        private string _lastDishCookingAnimationStateName;
        
        private string _cookingStartQuickAnimationStateName;
        private string _cookingEndQuickAnimationStateName;
        private string _lastDishCookingQuickAnimationStateName;

        /// <summary>
        /// The quick variants only tell special and donation dishes apart from all the others.
        /// </summary>
        private static string GetQuickCookAnimationStatePostfix(ChefDishComponentCookAnimationType animationType)
        {
            switch (animationType)
            {
                case ChefDishComponentCookAnimationType.Special:
                case ChefDishComponentCookAnimationType.Donation:
                    return "_special_quick";
                default:
                    return "_quick";
            }
        }
        
        /// <summary>
        /// Regular and any unlisted type get an empty postfix, giving the plain "anim_cook" names.
        /// </summary>
        private static string GetCookAnimationStatePostfix(ChefDishComponentCookAnimationType animationType)
        {
            switch (animationType)
            {
                case ChefDishComponentCookAnimationType.Featured:
                    return "_gf_dish_regular_category";
                case ChefDishComponentCookAnimationType.Secret:
                    return "_gf_dish_secret_category";
                case ChefDishComponentCookAnimationType.Special:
                    return "_special";
                case ChefDishComponentCookAnimationType.Donation:
                    return "_special_donation";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A cooked dish always goes to "complete". Otherwise InitialAnimation starts from "start"
        /// and any other update mode from "default". Special dishes keep their current state.
        /// </summary>
        private void UpdateDishAppearingState(ChefDishComponentViewModel viewModel)
        {
            if (IsSpecialDish)
            {
                return;
            }

            var appearingFromState = viewModel.UpdateMode == ChefDishComponentUpdateMode.InitialAnimation ? "start": "default";
            _dishNode.ToState(viewModel.DishModel.WasCooked ? "complete" : appearingFromState);
        }

        /// <summary>
        /// The resource node takes the placeholder's bounding rect so the loaded content fills the
        /// same area.
        /// </summary>
        private static RemoteResourceNode<TResource> CreateAndAddRemoteResourceNode<TResource>(ContainerNode placeholder, IRemoteResourceLoader loader) where TResource : IContentView
        {
            var remoteResourceNode = new RemoteResourceNode<TResource>(placeholder.Game, loader)
            {
                BoundingRect = placeholder.BoundingRect
            };
            placeholder.AddChild(remoteResourceNode);
            
            return remoteResourceNode;
        }

        /// <summary>
        /// The move lasts as long as the particles' "fly" state, so travel and particles end
        /// together, from the canvas origin to the target's position relative to the canvas. The
        /// maximum draw order keeps the view above the canvas's other children. The finally block
        /// detaches the view even on cancellation, so it can be attached again on the next fly. The
        /// particles are reset to "empty" only after a completed move.
        /// </summary>
        protected async Task FlyProgressAnimationAsync(AbstractNode toNode, CancellationToken token)
        {
            IFramePulse pulse = FlyAnimationsCanvas.GetFramePulse();
            
            FlyAnimationsCanvas.AddChild(_flyProgressView);
            _flyProgressView.Content.DrawOrder = Int32.MaxValue;
            
            try
            {
                var flyParticles = _flyProgressView.Content.FindById<IControlComponentHolder>("particles_fly");
                float particleDuration = flyParticles.FindStateDuration("fly");
                flyParticles.ToState("fly");

                var endPosition = toNode.CalculateRelativePosition(FlyAnimationsCanvas);
                await _flyProgressView.Content.GetMoveAction(Vector2D.Zero, endPosition, particleDuration).StartActionAsync(pulse, token);
                
                flyParticles.ToState("empty");
            }
            finally
            {
                FlyAnimationsCanvas.RemoveChild(_flyProgressView);
            }
        }
        
        private Task AnimateFadeAsync(float startValue, float endValue)
        {
            return CreateFadeAction(startValue, endValue).StartActionAsync(_fadeNode.GetFramePulse());
        }
        
        /// <summary>
        /// Fire-and-forget variant, used where the cooking animations should not wait for the fade.
        /// </summary>
        private void AnimateFade(float startValue, float endValue)
        {
            CreateFadeAction(startValue, endValue).StartAction(_fadeNode.GetFramePulse());
        }

        /// <summary>
        /// Interpolates linearly from start to end and writes each step into the overlay's Fade.
        /// </summary>
        private AbstractAction CreateFadeAction(float startValue, float endValue)
        {
            return new InterpolateIntervalAction<float>()
                .WithParameters(FadeNodeAnimationDuration, startValue, endValue, MathHelper.LinearInterpolation)
                .WithAction(v => { _fadeNode.Fade = v; });
        }

        private UiControl _flyProgressView;

        /// <summary>
        /// This is held only while a special dish is shown, and the cooking start and end
        /// animations run it alongside the dish node.
        /// </summary>
        private IChefDishView _specialDishView;
        /// <summary>
        /// IsSpecialDish must already reflect the current dish, so ShowDish sets it before changing
        /// the image path. A freshly loaded special view is put straight into its cooking state.
        /// </summary>
        private void OnDishViewLoaded(IChefDishView view)
        {
            if (IsSpecialDish)
            {
                _specialDishView = view;
                _specialDishView.ToCookingState();
            }
            else
            {
                _specialDishView = null;
            }
        }
    }
    
    /// <summary>
    /// Immutable input for ShowDish, built once for each dish display.
    /// </summary>
    internal class ChefDishComponentViewModel
    {
        public readonly bool IsGoldenPlate;
        public readonly ChefDishComponentCookAnimationType CookAnimationType;
        public readonly DishModel DishModel;
        public readonly string ImagePath;
        public readonly ChefDishComponentUpdateMode UpdateMode;
        public readonly bool CookingInProgress;
        public readonly StyleUiModel RewardBannerModel;
        public readonly DateTime SpecialExpirationTime;
        public readonly bool WithDonations;

        public ChefDishComponentViewModel(CategoryModel category, DishModel dishModel, string imagePath, bool cookingInProgress, ChefDishComponentUpdateMode updateMode, StyleUiModel rewardBannerModel = null, DateTime specialExpirationTime = default, bool withDonations = false)
        {
            // A null category counts as not secret.
            var isSecretCategory = category?.IsSecret ?? false;
            WithDonations = withDonations;

            IsGoldenPlate = isSecretCategory;
            CookAnimationType = GetCookAnimationType(dishModel, isSecretCategory, withDonations);
            DishModel = dishModel;
            ImagePath = imagePath;
            CookingInProgress = cookingInProgress;
            UpdateMode = updateMode;
            RewardBannerModel = rewardBannerModel;
            SpecialExpirationTime = specialExpirationTime;
        }

        /// <summary>
        /// A secret category wins over donations, and donations win over the dish type. For
        /// example, a special dish in a secret category gets Secret animations, although ShowDish
        /// still marks it special from its DishModel type. Any unlisted dish type throws.
        /// </summary>
        private static ChefDishComponentCookAnimationType GetCookAnimationType(DishModel dish, bool isSecretCategory, bool withDonations)
        {
            if (isSecretCategory)
            {
                return ChefDishComponentCookAnimationType.Secret;
            }
            
            if (withDonations)
            {
                return ChefDishComponentCookAnimationType.Donation;
            }
            
            switch (dish.Type)
            {
                case DishType.Regular:
                    return ChefDishComponentCookAnimationType.Regular;
                case DishType.Featured:
                    return ChefDishComponentCookAnimationType.Featured;
                case DishType.Special:
                    return ChefDishComponentCookAnimationType.Special;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dish.Type), dish.Type, null);
            }
        }
    }
}
