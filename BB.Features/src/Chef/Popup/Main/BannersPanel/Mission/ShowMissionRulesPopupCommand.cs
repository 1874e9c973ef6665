/*
 * Opens the mission rules popup. It resolves the popup's resource path from the current chef
 * session id and passes it to the generic popup command, typed as IChefMissionRulesPopup with a
 * Unit result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal class ShowMissionRulesPopupCommand : IShowMissionRulesPopupCommand
    {
        private readonly ChefShowingBehaviorFactory _showingBehaviorFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowMissionRulesPopupCommand(ChefSession chefSession, IChefResourcesPathResolver resourcesPathResolver,
            IShowPopupCommand showPopupCommand, ChefShowingBehaviorFactory showingBehaviorFactory)
        {
            _showingBehaviorFactory = showingBehaviorFactory;
            _chefSession = chefSession;
            _resourcesPathResolver = resourcesPathResolver;
            _showPopupCommand = showPopupCommand;
        }

        /// <summary>
        /// The path uses _chefSession.Id at call time, and a new showing behavior is created on
        /// each call. The returned task is the one from CreateAndShowPopupAsync, so
        /// ChefMissionBannerController keeps its overlay until it completes.
        /// </summary>
        public Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IChefMissionRulesPopup, Unit>(
                _resourcesPathResolver.GetMissionRulesPopupPath(_chefSession.Id),
                viewContext,
                token,
                showingBehavior: _showingBehaviorFactory.Create()
            );
        }
    }
}
