/*
 * Shows the rally congratulations popup for a feature's first reward and then grants that reward.
 * PrepareViewToShowAsync creates the popup and the reward view and fills in the dynamic text, the
 * amount and the reward view. It returns false when there is no reward or when either creation
 * does not complete. ShowViewAsync waits for the player's choice, removes the reward view from the
 * popup and passes the reward id to the rewards handler whatever the choice was. It opens the
 * friends panel on the rally tab only for CollectAndRallyMore. Each path of ShowViewAsync ends in
 * Continue, and OnDispose releases the popup and the reward view.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.DynamicText.Components;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.InviteFriends.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.ScreenTracking;
using Core.Utils;

namespace BB.Features.InviteFriends.Controllers
{
    public class RallyCongratulationsFeatureController : FeatureControllerBase
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
        
        /// <summary>
        /// Assigned together with _rewardView, and only when both the popup and the reward view
        /// were created.
        /// </summary>
        private IRallyCongratulationsPopup _popup;
        private RewardModel _reward;
        private IContentView _rewardView;

        public RallyCongratulationsFeatureController(FeatureControllerParameters parameters,
            IComponentsBinder binder, 
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IRewardViewFactory rewardViewFactory,
            IRewardsHandler rewardsHandler,
            IOpenFriendsPanelCommand openFriendsPanelCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) : base(parameters, binder, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _rewardViewFactory = rewardViewFactory;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _rewardsHandler = rewardsHandler;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        protected override async Task<bool> PrepareViewToShowAsync()
        {
            _reward = Feature.Rewards.FirstOrDefault();

            // With no reward, the controller continues the workflow at once and reports the view
            // as not ready.
            if (_reward == null)
            {
                Continue();

                return false;
            }
            
            // One stop token covers both the resource creation and the reward view creation.
            var token = StopToken;
            
            var createOperation =
                await _createResourceCommand.ExecuteAsync<IRallyCongratulationsPopup>(
                    DownloadSettings.Default,
                    token);

            if (createOperation.IsCompleted)
            {
                var rewardViewOperation 
                    = await _rewardViewFactory.CreateAsync(_reward, token);

                if (rewardViewOperation.IsCompleted)
                {
                    _popup = createOperation.Result;
                    _rewardView = rewardViewOperation.Result;

                    // Requires a DynamicText component on the feature, since its Text is read
                    // without a null check.
                    _popup.CongratulationsText = Feature
                        .GetComponent<global::BB.Features.FeaturedSystem.Modules.DynamicText.Components.DynamicTextComponent>(ComponentType.DynamicText)
                        .Text;

                    _popup.Amount = _reward.Amount;

                    _popup.SetRewardView(_rewardView);
                    
                    
                    return true;
                }
            }

            return false;
        }

        protected override async Task ShowViewAsync()
        {
            var operation = await _showPopupCommand.ShowPopupAsync(this, _popup);

            // Stays Undefined when the popup operation does not complete. That case leads to
            // neither follow-up action, only the reward handling.
            var result = RallyCongratulationsResult.Undefined;
            
            if (operation.IsCompleted)
            {
                result = operation.Result;
            }

            // Removes the reward view from the popup's placeholder without disposing it. Disposal
            // is left to OnDispose.
            _popup.DismissRewardView();

            await _rewardsHandler.HandleAsync(this, new[] {_reward.Id});

            // Checked only after the reward handling, so the reward is handed over first even if
            // the controller stopped while the popup was shown.
            if (IsControllerDead)
            {
                Continue();
                
                return;
            }

            if (result == RallyCongratulationsResult.CollectAndRallyMore)
            {
                // The friends panel runs in a child view context, which is disposed once the panel
                // call returns.
                using (var childContext = ViewContext.CreateChild())
                {
                    await _openFriendsPanelCommand.OpenFriendsPanelAsync(this,
                        PredefinedTriggeringParams.NoFriendsPermission,
                        InvitePopupTab.RallyFriendsTab,
                        "PopupIncentivizedRallyRewards" ,childContext);
                }
            }

            Continue();
        }

        protected override IContentView GetView()
        {
            return _popup;
        }

        protected override void OnStop()
        {
            
        }

        /// <summary>
        /// Either field may be null when preparation ended early, hence the null-tolerant disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
            _rewardView.DisposeIfNotNull();
        }
    }
}
