/*
 * Shows the coming-soon popup for a gradual-unlock feature and reports the popup's impression and
 * button click to analytics. ExecuteAsync opens the popup through the shared popup command inside
 * a child view context, sets the feature and wires one-shot event handlers. When those handlers
 * fire, they read the feature's repository record to choose between the auto-triggered and
 * manually triggered analytics events.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GradualUnlock.Analytics;
using BB.Features.GradualUnlock.ComingSoon.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.GradualUnlock.ComingSoon {
internal class ShowComingSoonPopupCommand : IShowComingSoonPopupCommand {
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IGradualUnlockPathResolver _pathResolver;
    private readonly ShowingBehaviorFactory _showingBehaviorFactory;
    private readonly IGradualUnlockAnalytics _analytics;
    private readonly IGradualUnlockRepository _repository;

    public ShowComingSoonPopupCommand(IShowPopupCommand showPopupCommand,
        IGradualUnlockPathResolver pathResolver,
        ShowingBehaviorFactory showingBehaviorFactory,
        IGradualUnlockAnalytics analytics,
        IGradualUnlockRepository repository) {
        _showPopupCommand = showPopupCommand;
        _pathResolver = pathResolver;
        _showingBehaviorFactory = showingBehaviorFactory;
        _analytics = analytics;
        _repository = repository;
    }

    public async Task ExecuteAsync(GradualUnlockFeature feature, 
        IViewContext viewContext,
        CancellationToken token) {
        // The child context is disposed only after the awaited popup task completes, so it lives
        // for the popup's whole showing.
        using (var childContext = viewContext.CreateChild()) {
            await _showPopupCommand.CreateAndShowPopupAsync<IComingSoonPopup, Unit>(
                _pathResolver.GetComingSoonPopupPath(),
                childContext,
                token,
                p => {
                    p.SetFeature(feature);

                    // Each local handler removes itself before reporting, so a popup that raises
                    // Appeared or ButtonClicked more than once still sends only one event of each
                    // kind.
                    void InstrumentImpression() {
                        p.Appeared -= InstrumentImpression;
                        
                        // The explicit this. is needed because the local function has the same
                        // name; without it the call would recurse into the local function.
                        this.InstrumentImpression(feature);
                    }

                    p.Appeared += InstrumentImpression;
                    
                    void InstrumentClick() {
                        p.ButtonClicked -= InstrumentClick;

                        this.InstrumentClick(feature);
                    }
                    
                    p.ButtonClicked += InstrumentClick;
                },
                _showingBehaviorFactory
                    .Setup(x => {
                        // Showing deactivates the current screen, overlays and inactivates the
                        // flow, and animates the popup; hiding applies only the outro flow.
                        x.ShowOptions = ShowingBehaviorOptions.DeactivateScreen
                                      | ShowingBehaviorOptions.OverlayFlow
                                      | ShowingBehaviorOptions.InactivateFlow
                                      | ShowingBehaviorOptions.ActivateScreens
                                      | ShowingBehaviorOptions.IntroFlow
                                      | ShowingBehaviorOptions.AnimatePopup;
                        x.HideOptions = ShowingBehaviorOptions.OutroFlow;
                    })
                    .Create());
        }
    }

    private void InstrumentImpression(GradualUnlockFeature feature) {
        // The flag is read when the event fires, not when the popup is created, so any change to
        // the record in between decides which event is sent.
        if (_repository.Get(feature).WasOpenedFromUnlockedPopup) {
            _analytics.SendAutoTriggeredInactiveFeatureUnlockingInfoPopupImpression(feature);
        } else {
            _analytics.SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupImpression(feature);
        }
    }

    private void InstrumentClick(GradualUnlockFeature feature) {
        if (_repository.Get(feature).WasOpenedFromUnlockedPopup) {
            _analytics.SendAutoTriggeredInactiveFeatureUnlockingInfoPopupClick(feature);
        } else {
            _analytics.SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupClick(feature);
        }
    }
}
}
