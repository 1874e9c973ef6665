/*
 * Creates the huge success popup for the current chef session and shows it with a fade and
 * scale-in, hiding it with a fade plus the popup's own hide animation. If creation does not
 * complete, the command returns without showing anything.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.UI.ShowingBehavior;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess
{
    internal class OpenHugeSuccessPopupCommand : IOpenHugeSuccessPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly ChefSession _chefSession;

        public OpenHugeSuccessPopupCommand(IShowPopupCommand showPopupCommand, IChefResourcesPathResolver resourcesPathResolver, ChefSession chefSession)
        {
            _showPopupCommand = showPopupCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _chefSession = chefSession;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            string popupPath = _resourcesPathResolver.GetHugeSuccessPopupPath(_chefSession.Id);

            var popupResult = await _showPopupCommand.CreatePopupAsync<IHugeSuccessPopup, Monosyne.Unit>(popupPath, viewContext, token);

            if (popupResult.IsCompleted)
            {
                // The using disposes the popup once ShowPopupAsync has finished, including when it
                // throws or is cancelled.
                using (var popup = popupResult.Result)
                {
                    // Passing null for showingFunc leaves showing to the listed options, while
                    // hiding awaits popup.HideAsync together with the fade-out.
                    await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, new ChefGenericShowingBehavior(showingFunc: null, hidingFunc: popup.HideAsync)
                    {
                        ShowOptions = ShowingBehaviorOptions.FadeIn | ShowingBehaviorOptions.ScaleIn | ShowingBehaviorOptions.BlockUntilShown,
                        HideOptions = ShowingBehaviorOptions.FadeOut
                    });
                }
            }
        }
    }
}
