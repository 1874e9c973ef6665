/*
 * Ends a minigame round that won nothing. PreparePopupsInFlowAsync creates the non-eligible popup
 * only when the player is not eligible, fills in the progress and wires its buttons.
 * ProcessPopupsInFlowAsync then shows that popup and tells the caller to leave the game. Eligible
 * players see no popup and get DoNothing. Both methods branch on the same IsEligible flag, so the
 * view field is set whenever it is shown.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Blast.Common.Events;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame.Popups;
using BB.Features.Blast.Common.Minigame.Popups.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models;
using BB.Features.Resources;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal class BlastMinigameNothingWinController : BlastMinigameWinControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IBlastViewFactory _blastViewFactory;
        
        /// <summary>
        /// Stays null for eligible players, which is why DisposeViews uses DisposeIfNotNull.
        /// </summary>
        private IBlastNonEligiblePopupView _nonEligibleWinView;

        public BlastMinigameNothingWinController(
            Parameters parameters,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IBlastViewFactory blastViewFactory)
            : base(createResourceCommand, errorHandler, showPopupCommand, overlayFactory)
        {
            _parameters = parameters;
            _blastViewFactory = blastViewFactory;
        }
        
        protected override async Task PreparePopupsInFlowAsync()
        {
            if (!_parameters.IsEligible)
            {
                // Created through CreateViewInFlowAsync with StopToken, so view creation is tied
                // to this controller's flow.
                _nonEligibleWinView = await CreateViewInFlowAsync(() => _blastViewFactory.CreateNonEligiblePopupViewAsync(
                    _parameters.ThemeId,
                    _parameters.ResourceInfo, StopToken));

                _nonEligibleWinView.SetProgress(_parameters.EligibilityProgress);
                // The handlers are attached before the popup is shown, so button clicks while it
                // is displayed reach this controller.
                _nonEligibleWinView.BuyExtraPicksClicked += OnBuyExtraPicksClicked;
                _nonEligibleWinView.RulesButtonClicked += OnRulesButtonClicked;
            }
            else
            {
                // no popups to show
            }
        }

        protected override async Task<BlastWinAction> ProcessPopupsInFlowAsync(IViewContext viewContext)
        {
            if (!_parameters.IsEligible)
            {
                // Shown instantly and without keeping the view context; once it completes the
                // result is ExitGame.
                await ShowPopupInFlowAsync(_nonEligibleWinView, viewContext, new BlastPopupShowingBehavior(
                    instantShow: true,
                    keepViewContext: false));

                return BlastWinAction.ExitGame;
            }
            
            // show no popups
            return BlastWinAction.DoNothing;
        }

        protected override void DisposeViews()
        {
            _nonEligibleWinView.DisposeIfNotNull();
        }
        
        /// <summary>
        /// Clicked events are plain Action delegates, so this handler is async void and the button
        /// does not wait for the dispatched purchase request.
        /// </summary>
        private async void OnBuyExtraPicksClicked()
        {
            await DispatchAsyncEventAsync(ExtraPicksBuyRequestAsyncEvent.Default);
        }

        /// <summary>
        /// Sent as a bubbling event; this controller does not open the rules itself.
        /// </summary>
        private void OnRulesButtonClicked()
        {
            DispatchBubblingEvent(OpenRulesRequestEvent.Default);
        }

        /// <summary>
        /// Immutable inputs for one result; EligibilityProgress is passed unchanged to the popup's
        /// progress bar.
        /// </summary>
        public class Parameters
        {
            public readonly int ThemeId;
            public readonly bool IsEligible;
            public readonly int EligibilityProgress;
            public readonly ResourceInfoModel ResourceInfo;

            public Parameters(
                int themeId,
                bool isEligible,
                int eligibilityProgress,
                ResourceInfoModel resourceInfo)
            {
                ThemeId = themeId;
                IsEligible = isEligible;
                EligibilityProgress = eligibilityProgress;
                ResourceInfo = resourceInfo;
            }
        }
    }
}
