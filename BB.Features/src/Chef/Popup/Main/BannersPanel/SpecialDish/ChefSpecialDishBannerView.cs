/*
 * Binds the special-dish banner's scene nodes, looked up by id in the root node, and exposes
 * setters the presenter uses to fill in text, lock state, cooked state and reward layout. Reward
 * layouts and the credits animation are switched by moving named state holders, such as
 * reward_type, benefit_anim and reward_container, into named states. A chest reward's styled
 * banner is created remotely into a placeholder, and the earlier one is disposed. Button clicks
 * are filtered by the lock flag before Clicked is raised.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Domain.Models;
using BB.Features.Resources.Remote;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class ChefSpecialDishBannerView : UiControl, IChefSpecialDishBannerView
    {
        private readonly ButtonNode _button;
        /// <summary>
        /// Created in code rather than found. It copies the placeholder's bounding rect so the
        /// remote dish image fills that area.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _dishImage;
        private readonly AbstractTextRendererNode _dishName;
        private readonly AbstractTextRendererNode _timerText;
        private readonly IControlComponentHolder _wasCookedCheck;
        private readonly AbstractTextRendererNode _wasCookedCount;
        private readonly IControlComponentHolder _lockedPanelControl;
        private readonly AbstractTextRendererNode _categoryText;
        private readonly IControlComponentHolder _soundStates;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly ContainerNode _rewardBannerPlaceholder;
        /// <summary>
        /// Every text node with these ids is collected, so a credits value is written to each copy
        /// in the layout.
        /// </summary>
        private readonly List<AbstractTextRendererNode> _oldRewardTexts;
        private readonly List<AbstractTextRendererNode> _actualRewardTexts;
        private readonly IControlComponentHolder _rewardTypeStates;
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _rewardContainerStates;
        private readonly IControlComponentHolder _titleStates;
        private readonly AbstractTextRendererNode _specialDishNumber;
        private readonly IControlComponentHolder _wasCookedCheckmark;
        
        private bool _locked;
        /// <summary>
        /// The current styled reward banner, kept so the next SetupStyleUiReward can remove and
        /// dispose it.
        /// </summary>
        private IContentView _rewardsBanner;

        public event Action Clicked = () => { };

        public ChefSpecialDishBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager,
                                         IRemoteResourceLoader remoteResourceLoader, IStyleUiViewFactory styleUiViewFactory) : base(rootNode, contentManager) {
            _styleUiViewFactory = styleUiViewFactory;
            _button = rootNode.FindByIdAndVerify<ButtonNode>("btn");
            
            _button.Clicked += OnClicked;
            
            _wasCookedCheck = rootNode.FindById<IControlComponentHolder>("check_complete_special");
            _wasCookedCount = rootNode.FindById<AbstractTextRendererNode>("tf_complete_counter");
            
            ContainerNode dishImagePlaceholder =
                rootNode.FindById<ContainerNode>("dish_placeholder");
            
            _dishImage = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true) {
                BoundingRect = dishImagePlaceholder.BoundingRect
            };
            dishImagePlaceholder.AddChild(_dishImage);
            
            _dishName = rootNode.FindById<AbstractTextRendererNode>("name");
            _timerText = rootNode.FindById<AbstractTextRendererNode>("timer");
            _lockedPanelControl = rootNode.FindById<ControlNode>("locked_panel");
            _categoryText = rootNode.FindById<AbstractTextRendererNode>("category_name");

            _soundStates = rootNode.FindById<IControlComponentHolder>("click_sound_states");
            // Puts the styled UI area into its placeholder state, whose placeholder node receives
            // the remote reward banner.
            StateUtils.ToState(rootNode.FindById<IControlComponentHolder>("styled_ui"), "special_with_placeholder");
            _rewardBannerPlaceholder =
                rootNode.FindById<ContainerNode>("styled_ui_special_placeholder");
            _actualRewardTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_credits_reward");
            _oldRewardTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_credits_reward_old");
            _rewardTypeStates = rootNode.FindById<IControlComponentHolder>("reward_type");
            _animationStates = rootNode.FindById<IControlComponentHolder>("benefit_anim");
            _rewardContainerStates = rootNode.FindById<IControlComponentHolder>("reward_container");
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_title");
            _specialDishNumber = rootNode.FindById<AbstractTextRendererNode>("tf_complete_label");
            _wasCookedCheckmark =
                rootNode.FindById<IControlComponentHolder>("check_complete");
        }

        public bool Disabled {
            set { _button.WidgetState = value ? WidgetState.Disabled : WidgetState.Enabled; }
        }

        public string TimerText {
            set { _timerText.SetText(value); }
        }
        
        /// <summary>
        /// Besides switching the lock panel, the flag is remembered so OnClicked can decide whether
        /// to raise Clicked.
        /// </summary>
        public bool Locked {
            set {
                _locked = value;
                StateUtils.ToState(_lockedPanelControl,
                                   value ? "locked" : "unlocked");
            }
        }
        
        public string CategoryText {
            set { _categoryText.SetText(value); }
        }

        /// <summary>
        /// The cooked check, counter and checkmark are only moved into their shown states. A model
        /// that was not cooked leaves those nodes as they are.
        /// </summary>
        public virtual void SetDish(SpecialDishModel specialDishModel, string imagePath) {
            _dishName.SetText(specialDishModel.Name);
            if (specialDishModel.WasCooked) {
                StateUtils.ToState(_wasCookedCheck, "complete_show");
                _wasCookedCount.SetText(specialDishModel.Amount.ToString());
                StateUtils.ToState(_wasCookedCheckmark, "show");
            }

            _dishImage.Path = imagePath;
            _specialDishNumber.SetText(specialDishModel.OrderId.ToString());
        }

        /// <summary>
        /// Amounts are formatted with comma separators, for example 1500 becomes "1,500".
        /// </summary>
        public void SetCredits(long amount) {
            var creditsText = amount.ToCommaSeparatedString();
            _actualRewardTexts.ForEach(t => t.ChangeText(creditsText));
        }
        
        public void SetOldCredits(long oldCreditsValue) {
            var creditsText = oldCreditsValue.ToCommaSeparatedString();
            _oldRewardTexts.ForEach(t => t.ChangeText(creditsText));
        }

        /// <summary>
        /// When a chest style is given, the variant with a chest is chosen and its banner is built.
        /// Without one, the plain tier-and-credits state is used.
        /// </summary>
        public void ShowCreditsAndTierPoints(StyleUiModel chestStyleUi = null) {
            if (chestStyleUi != null) {
                _rewardTypeStates.ToState("tier_credits_chest");
                SetupStyleUiReward(chestStyleUi);
            }
            else {
                _rewardTypeStates.ToState("tier_credits");
            }
        }

        public void ShowCredits(StyleUiModel chestStyleUi = null) {
            if (chestStyleUi != null) {
                _rewardTypeStates.ToState("credits_chest");
                SetupStyleUiReward(chestStyleUi);
            }
            else {
                _rewardTypeStates.ToState("credits");
            }
        }

        public void ShowTierPointsAndChest(StyleUiModel chestStyleUi) {
            SetupStyleUiReward(chestStyleUi);
            _rewardTypeStates.ToState("tier_chest");
        }

        public void ShowOnlyChest(StyleUiModel chestStyleUi) {
            SetupStyleUiReward(chestStyleUi);
            _rewardTypeStates.ToState("chest");
        }

        /// <summary>
        /// Hides the reward container and puts the animation holder in its starting "default"
        /// state, ready for AnimateExtraDishRewardsAsync.
        /// </summary>
        public void ToAnimationMode() {
            _rewardContainerStates.ToState("hide");
            _animationStates.ToState("default");
        }

        /// <summary>
        /// Only the animation holder changes. The reward_container state set by ToAnimationMode is
        /// left as it is.
        /// </summary>
        public void ToStaticMode() {
            _animationStates.ToState("main");
        }

        /// <summary>
        /// Completes when the "anim" state transition finishes.
        /// </summary>
        public Task AnimateExtraDishRewardsAsync() {
            return _animationStates.ToStateAsync("anim");
        }

        public void PlayStartAnimation() {
            _titleStates.ToState("show");
        }

        /// <summary>
        /// The banner is only replaced when the factory succeeds in creating it at the
        /// placeholder's size. On failure, the previous banner stays.
        /// </summary>
        protected virtual void SetupStyleUiReward(StyleUiModel model) {
            if (_styleUiViewFactory.TryCreateRemoteView(model, _rewardBannerPlaceholder.BoundingRect.Size(), out var rewardBanner)) {
                _rewardBannerPlaceholder.RemoveChild(_rewardsBanner, ComponentRemoveMode.Dispose);
                _rewardBannerPlaceholder.AddChild(rewardBanner);
                _rewardsBanner = rewardBanner;
            }
        }

        /// <summary>
        /// A locked banner only plays its locked click sound. Only an unlocked click plays the
        /// normal sound and raises Clicked.
        /// </summary>
        private void OnClicked() {
            if (_locked) {
                _soundStates.ToState("locked");
            }
            else {
                _soundStates.ToState("unlocked");
                Clicked();
            }
        }
    }
}
