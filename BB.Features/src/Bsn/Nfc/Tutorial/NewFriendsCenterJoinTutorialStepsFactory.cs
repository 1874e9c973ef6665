/*
 * Builds the join tutorial as one composite step tagged NfcJoinTutorialCompleted that wraps a
 * single nested action step. That action loads a tooltip view from the path provider's path
 * through the create-resource command. It fills the tooltip with the friend's display name, city
 * and animation direction, then shows it on the context's canvas until it finishes, with an
 * invisible overlay held up meanwhile. If loading is cancelled, the action returns early and
 * nothing is shown.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Tutorial.Steps;
using BB.Features.User.Models;
using BB.Utils;
using Core;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bsn.Nfc.Tutorial
{
    public class NewFriendsCenterJoinTutorialStepsFactory : AbstractTutorialStepsFactory<INewFriendsCenterJoinTutorialStepsContext>
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly INewFriendsCenterPathProvider _pathProvider;
        public NewFriendsCenterJoinTutorialStepsFactory(
            ITutorialStepsRepository repository,
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            INewFriendsCenterPathProvider pathProvider) : base(repository)
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _pathProvider = pathProvider;
        }

        /// <summary>
        /// Only one step is listed, so the composite's id is the only step id this tutorial carries
        /// besides the nested one.
        /// </summary>
        protected override Func<ITutorialStep<INewFriendsCenterJoinTutorialStepsContext>>[] GetSteps()
        {
            return new Func<ITutorialStep<INewFriendsCenterJoinTutorialStepsContext>>[]
            {
                TutorialStepExtension.CreateCompositeStep(TutorialStepId.NfcJoinTutorialCompleted,
                 CreateJoinTooltipStep),
            };
        }

        private ITutorialStep<INewFriendsCenterJoinTutorialStepsContext> CreateJoinTooltipStep()
        {
            return new ActionTutorialStep<INewFriendsCenterJoinTutorialStepsContext>(TutorialStepId.NestedStep, ShowJoinTooltipStepAsync);
        }

        private async Task ShowJoinTooltipStepAsync(INewFriendsCenterJoinTutorialStepsContext context)
        {
            var tooltipResult = await CreateTooltipAsync<INewFriendsCenterJoinTutorialTooltip>(_pathProvider.GetNewFriendsCenterJoinTutorialTooltipPath());

            // CreateTooltipAsync substitutes an empty result on cancellation. In that case the
            // action simply ends without touching the context.
            if (!tooltipResult.IsCompleted)
            {
                return;
            }

            var view = tooltipResult.Result;
            var userName = GetJoinTooltipUserName(context.UserModel.Profile);
            var city = context.UserModel.CityJoin.CityName;
            view.SetTooltipData(userName, city, context.AnimationDirection);

            // Nested usings dispose in reverse order, so the overlay is removed before the view is
            // disposed. Both are released even if showing throws.
            using (view)
            using (_overlayFactory.Show(context.ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await view.ShowAndWaitAsync(context.CanvasScene, context.JoinTooltipPosition);
            }
        }

        /// <summary>
        /// The only caller passes no token, so in practice just result.IsCancelled triggers the
        /// cancel branch.
        /// </summary>
        private async Task<OperationResult<TView>> CreateTooltipAsync<TView>(string viewPath, CancellationToken token = default) where TView : class, IContentView
        {
            var result = await _createResourceCommand.ExecuteAsync<TView>(viewPath, DownloadSettings.Default, token);

            // The load may have finished even though the token was cancelled. DisposeIfCompleted
            // releases any view that was created, and a new empty result replaces it.
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return new OperationResult<TView>();
            }

            return result;
        }

        /// <summary>
        /// Prefers the default Facebook first name when the profile has one and otherwise falls
        /// back to the user name.
        /// </summary>
        private static string GetJoinTooltipUserName(UserProfileModel userProfileModel)
        {
            if (userProfileModel.HasDefaultFacebookFirstName)
            {
                return userProfileModel.DefaultFacebookFirstName;
            }

            return userProfileModel.UserName;
        }
    }
}
