/*
 * Opens the boosts info popup for the current chef session. The popup path comes from the
 * resources path resolver using the session id, and the show-popup command creates the popup and
 * drives it with a generic showing behavior. The behavior's show and hide callbacks read the popup
 * captured by the creation callback.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.UI.ShowingBehavior;

namespace BB.Features.Chef.Popup.Garden.Boosts.InfoPopup {
    internal class ShowChefGardenBoostsInfoPopupCommand : IShowChefGardenBoostsInfoPopupCommand {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowChefGardenBoostsInfoPopupCommand(ChefSession chefSession, IChefResourcesPathResolver resourcesPathResolver, IShowPopupCommand showPopupCommand) {
            _chefSession = chefSession;
            _resourcesPathResolver = resourcesPathResolver;
            _showPopupCommand = showPopupCommand;
        }

        public Task ExecuteAsync(IViewContext viewContext, CancellationToken token) {
            // Captured by the lambdas below. It stays null until the creation callback assigns it,
            // so showing depends on that callback running first.
            IChefGardenBoostsInfoPopup popup = null;
            
            // Showing locks input, adds an overlay and awaits the show transition; hiding destroys
            // the popup.
            return _showPopupCommand.CreateAndShowPopupAsync<IChefGardenBoostsInfoPopup, Monosyne.Unit>(_resourcesPathResolver.GetGardenBoostersInfoPopupPath(_chefSession.Id), viewContext, token, p => popup = p, new ChefGenericShowingBehavior(() => popup.ShowAsync(), () => popup.HideAsync()) {
                ShowOptions = ShowingBehaviorOptions.LockInput | ShowingBehaviorOptions.ShowOverlay | ShowingBehaviorOptions.AwaitShowing,
                HideOptions = ShowingBehaviorOptions.DestroyOnHide
            }, null);
        }
    }
}
