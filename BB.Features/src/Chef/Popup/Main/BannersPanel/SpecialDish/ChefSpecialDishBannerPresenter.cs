/*
 * Drives one special-dish banner in the chef popup by turning a SpecialDishModel into view state:
 * the ingredient list, the ready-to-cook badge, the dish image, the lock panel, the countdown text
 * and which reward layout is shown. Setup must run first, because it builds the ingredient and
 * check-ready components on the view's content and then calls SetupSpecial. Start and Stop attach
 * and detach the aggregator, countdown, view and info-button handlers as a matched pair, and both
 * do nothing until Setup has run. The extra-dish reward animation is driven by aggregator events
 * and runs only when the current dish rewards credits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Models.Rewards;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Utils;
using BB.Utils;
using Core.Events;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class ChefSpecialDishBannerPresenter : IChefSpecialDishBannerPresenter {
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        /// <summary>
        /// Each reward presenter gets the view content once in Setup and the full reward array on
        /// every SetupSpecial.
        /// </summary>
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;
        private readonly Func<ContainerNode, IChefSpecialDishBannerIngredientsComponent> _ingredientsComponentFactory;
        private readonly Func<ContainerNode, IChefSpecialDishBannerCheckReadyComponent> _checkReadyComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IChefAnalytics _chefAnalytics;

        private IChefSpecialDishBannerIngredientsComponent _ingredientsComponent;
        private IChefSpecialDishBannerCheckReadyComponent _checkReadyComponent;
        private IChefSpecialDishBannerView _view;
        private ICountdown _expirationCountdown;
        private SpecialDishModel _specialDish;
        /// <summary>
        /// Set by Setup, and checked by Start, Stop and SetSpecialExpired so that calls made before
        /// Setup leave everything untouched.
        /// </summary>
        private bool _isSetup;

        public event Action Clicked = () => { };

        public ChefSpecialDishBannerPresenter(ChefEventAggregator eventAggregator, ChefSession chefSession, IChefResourcesPathResolver resourcesPathResolver,
                                              IChefDisplayRewardPresenter[] rewardPresenters, Func<ContainerNode, IChefSpecialDishBannerIngredientsComponent> ingredientsComponentFactory,
                                              Func<ContainerNode, IChefSpecialDishBannerCheckReadyComponent> checkReadyComponentFactory, IChefResourcesPathResolver chefResourcesPathResolver,
                                              IChefAnalytics chefAnalytics) {
        
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _resourcesPathResolver = resourcesPathResolver;
            _rewardPresenters = rewardPresenters;
            _ingredientsComponentFactory = ingredientsComponentFactory;
            _checkReadyComponentFactory = checkReadyComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefAnalytics = chefAnalytics;
        }

        /// <summary>
        /// The components are built and _view is stored before SetupSpecial, because SetupSpecial
        /// writes to both. _isSetup is also set first, so an already-expired dish gets its
        /// "Expired" text during this call.
        /// </summary>
        public virtual void Setup(IChefSpecialDishBannerView view, SpecialDishModel specialDish, ICountdown expirationCountdown) {
            
            _ingredientsComponent = _ingredientsComponentFactory(view.Content);
            _checkReadyComponent = _checkReadyComponentFactory(view.Content);
            view.Content.AddOwnership(_ingredientsComponent);
            _isSetup = true;
        
            _expirationCountdown = expirationCountdown;
            _view = view;
            _rewardPresenters.ForEach(p => p.SetupView(view.Content));
            SetupSpecial(specialDish);
        }

        /// <summary>
        /// Reads _specialDish, so it is only meaningful once SetupSpecial has stored a model.
        /// </summary>
        private bool NeedToAnimateExtraDishReward {
            get { return _specialDish.Rewards.Any(r => r.Type == RewardType.Credits); }
        }

        public virtual void Start() {
            if (_isSetup) {
                _ingredientsComponent.InfoButtonClicked += SendInfoButtonClickedInstrumentation;
                _eventAggregator.ExtraDishRewardAnimationStarted.Subscribe(OnExtraDishRewardAnimationStarted);
                _eventAggregator.PlayExtraDishRewardAnimation.Subscribe(OnPlayExtraDishRewardAnimationAsync);
                _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
                _expirationCountdown.Updated += OnCountdownUpdated;
                _view.Clicked += OnClicked;
                // Refreshes the timer at start so the text is current before the first countdown
                // tick arrives.
                UpdateTimerText(_specialDish);
                _view.PlayStartAnimation();
            }
        }

        public virtual void Stop() {
            if (_isSetup) {
                _ingredientsComponent.InfoButtonClicked -= SendInfoButtonClickedInstrumentation;
                _eventAggregator.ExtraDishRewardAnimationStarted.Unsubscribe(OnExtraDishRewardAnimationStarted);
                _eventAggregator.PlayExtraDishRewardAnimation.Unsubscribe(OnPlayExtraDishRewardAnimationAsync);
                _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
                _expirationCountdown.Updated -= OnCountdownUpdated;
                _view.Clicked -= OnClicked;
            }
        }

        /// <summary>
        /// Can be called again with a new model to rebind the banner. The ingredient view models
        /// take the dish's Locked flag, and the first-time-ready state takes priority over the
        /// plain ready state.
        /// </summary>
        public virtual void SetupSpecial(SpecialDishModel model) {
            ChefIngredientKitchenViewModel[] ingredients =
                model.Ingredients.SelectArraySafe(i => CreateIngredientKitchenViewModel(model, i));

            _ingredientsComponent.SetIngredients(ingredients);
            if (model.FirstTimeReadyToCook) {
                _checkReadyComponent.ShowMakeFirstTime();
            }
            else if (model.ReadyToCook) {
                _checkReadyComponent.ShowReadyToBeCooked();
            } else {
                _checkReadyComponent.Hide();
            }

            // Stored before NeedToAnimateExtraDishReward is read below, since that property
            // inspects _specialDish.
            _specialDish = model;
            string dishImagePath =
                _resourcesPathResolver.GetDishImagePath(_chefSession.Id, model.Id, ChefResourceSize.Small);
            _view.SetDish(model, dishImagePath);

            // Only a locked dish changes the lock panel here, so an unlocked model leaves Locked
            // and CategoryText as earlier calls set them.
            if (model.Locked) {
                _view.Locked = true;
                if (model.UnlockedFromCategory != null && model.UnlockedFromCategory.OrderId > 1) {
                    // Looks up the category before the unlocking one. For example, OrderId 3 reads
                    // Categories[1]. The OrderId > 1 guard keeps the index at zero or above.
                    CategoryModel previousCategory = _chefSession.Restaurant.Categories[model.UnlockedFromCategory.OrderId - 2];
                    _view.CategoryText = previousCategory.Name;
                }
                
            }
            UpdateTimerText(model);
            var rewards = model.Rewards.ToArray();
            _rewardPresenters.ForEach(p => p.SetData(rewards));

            bool containsCredits = rewards.Any(r => r.Type == RewardType.Credits);
            bool containsTierPoints = rewards.Any(r => r.Type == RewardType.ChefTierPoints);
            bool containsChest = TryGetChestStyleUiConfig(rewards, out var chestStyleUi);
            // Picks the reward layout from the reward types. Credits always show their first
            // credits amount, and a chest style, if any, is passed along. With tier points alone
            // and no credits or chest, no branch runs and the reward state stays unchanged.
            if (containsCredits && containsTierPoints) {
                _view.SetCredits(rewards.First(r => r.Type == RewardType.Credits).Amount);
                _view.ShowCreditsAndTierPoints(chestStyleUi);
            } else if (containsCredits) {
                _view.SetCredits(rewards.First(r => r.Type == RewardType.Credits).Amount);
                _view.ShowCredits(chestStyleUi);
            } else if (containsTierPoints && containsChest) {
                _view.ShowTierPointsAndChest(chestStyleUi);
            } else if (containsChest) {
                _view.ShowOnlyChest(chestStyleUi);
            }
            
            // Enters animation mode only when the dish gives credits and the session still wants
            // the extra-dish animation. The old value starts as the original credits, or 0 when
            // there is no ExtraDishReward.
            if (NeedToAnimateExtraDishReward && _chefSession.ShouldPlayExtraDishRewardAnimation) {
                _view.SetOldCredits(ExtractOldCreditsValue(model));
                _view.ToAnimationMode();
            } else {
                _view.ToStaticMode();
            }
        }

        public void SetSpecialExpired() {
            if (_isSetup) {
                // The view is also disabled, so the expired banner cannot be clicked.
                _view.TimerText = "Expired";
                _view.Disabled = true;
            }
        }

        private void OnClicked() {
            Clicked();
        }

        private void OnCountdownUpdated(TimeSpan time) {
            SetTimer(time);
        }

        private void UpdateTimerText(SpecialDishModel model) {
            if (model.Expired) {
                SetSpecialExpired();
            }
            else {
                // Remaining time is Expiration minus the current time. For example, an expiration
                // 90 minutes away gives a 1h30m span, which is formatted into major and minor
                // units.
                SetTimer(model.Expiration - Time.Now);
            }
        }

        private void SetTimer(TimeSpan timeSpan) {
            _view.TimerText = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
        }

        /// <summary>
        /// Uses the first reward of type RewardContainer. It returns false when there is no such
        /// reward or its style model is null, and chestStyleUi is then null.
        /// </summary>
        private static bool TryGetChestStyleUiConfig(IReadOnlyList<RewardModel> rewards, out StyleUiModel chestStyleUi) {
            var rewardContainer = rewards.FirstOrDefault(r => r.Type == RewardType.RewardContainer);
            chestStyleUi = rewardContainer?.Options.StyleUi;
            return chestStyleUi != null;
        }

        private static int ExtractOldCreditsValue(SpecialDishModel model) {
            return model.ExtraDishReward?.OriginalCredits ?? 0;
        }

        private void OnExtraDishRewardAnimationStarted() {
            if (NeedToAnimateExtraDishReward) {
                _view.ToAnimationMode();
            }
        }
        
        /// <summary>
        /// Awaited through the aggregator's async subscription, so the caller can wait for the
        /// credits animation to finish. Dishes without credits complete at once.
        /// </summary>
        private async Task OnPlayExtraDishRewardAnimationAsync(CancellationToken a) {
            if (NeedToAnimateExtraDishReward) {
                await _view.AnimateExtraDishRewardsAsync();
            }

        }
        
        /// <summary>
        /// Returns the banner to its static state when the kitchen closes, unless the session still
        /// expects the extra-dish animation to play.
        /// </summary>
        private void OnKitchenClosing() {
            if (!_chefSession.ShouldPlayExtraDishRewardAnimation) {
                _view.ToStaticMode();
            }
        }
        
        private void SendInfoButtonClickedInstrumentation() {
            _chefAnalytics.SendChefSpecialDishStampCardPopupSeeIngredientsClicked(_chefSession.Id);
        }
        
        private ChefIngredientKitchenViewModel CreateIngredientKitchenViewModel(SpecialDishModel specialDishModel, DishIngredientModel ingredientModel) {
            string ingredientImagePath = _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, ingredientModel.Ingredient.Id, ChefResourceSize.Small);
            return new ChefIngredientKitchenViewModel(ingredientModel, ingredientImagePath, specialDishModel.Locked);
        }

    }
}
