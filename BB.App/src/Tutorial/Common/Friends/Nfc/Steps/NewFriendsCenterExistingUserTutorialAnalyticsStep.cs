/*
 * Base for existing-user steps whose tooltips carry a btn_continue button. Each tooltip created
 * through it has that button's Clicked event wired to the abstract OnClicked, and the returned
 * disposable unhooks it before disposing the scaled tooltip. Subclasses set the protected
 * _analytics field in their constructors, since their OnClicked implementations use it.
 */
using System;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public abstract class NewFriendsCenterExistingUserTutorialAnalyticsStep : NewFriendsCenterAbstractFocusStep<INewFriendsCenterExistingUserTutorialStepsContext>
    {
        protected IBingoSocialRelationsAnalytics _analytics;

        protected abstract void OnClicked();

        protected NewFriendsCenterExistingUserTutorialAnalyticsStep(TutorialStepId id, Func<int, string> tooltipNameFactory, NavigationParams navigationParams)
            : base(id, tooltipNameFactory, navigationParams)
        {
        }

        protected override (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index, Func<Vector2D> positionSource, INewFriendsCenterExistingUserTutorialStepsContext context)
        {
            var (tooltip, disposable) = base.CreateAndAddTooltip(index, positionSource, context);
            // Every tooltip created through this override is looked up for btn_continue.
            var clickingButton = tooltip.Content.FindByIdAndVerify<AbstractButtonNode>("btn_continue");

            clickingButton.Clicked += OnClicked;

            return (tooltip, new DisposableSource(()=>
            {
                clickingButton.Clicked -= OnClicked;
                disposable.Dispose();
            }));
        }
    }
}
