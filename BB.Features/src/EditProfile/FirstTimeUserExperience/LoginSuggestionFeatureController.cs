/*
 * Feature controller for the login suggestion popup. It behaves like the generic feature
 * controller and also sends an analytics impression for the social connect popup when that popup
 * is closed.
 */
using System;
using BB.Commands;
using BB.Features.Bsn;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.ScreenTracking;
using Ioc;
using Core;
using BB.Features.EditProfile.Analytics;
using BB.Utils;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class LoginSuggestionFeatureController : GenericFeatureController
    {
        private readonly IEditProfileAnalytics _analytics;

        public LoginSuggestionFeatureController(FeatureControllerParameters parameters, IComponentsBinder binder, IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand, IFeatureWorkflowProcessor featureWorkflowProcessor, IScreenTracker screenTracker, IActionsBinder actionsBinder, Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory, IEditProfileAnalytics analytics) : base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _analytics = analytics;
        }

        protected override void OnClose()
        {
            // The impression is sent before base.OnClose so that it is recorded while the
            // controller is still open.
            _analytics.SendSocialConnectPopupClosedImpression();
            base.OnClose();
        }
    }
}
