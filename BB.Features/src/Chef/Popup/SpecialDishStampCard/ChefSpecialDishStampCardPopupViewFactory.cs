/*
 * Builds the stamp card popup and its subviews by loading resources from paths resolved for the
 * current chef session id. The popup and the milestone views load with high priority and are
 * exposed through their interfaces. Each milestone view then has its rewards component set up with
 * that milestone's rewards. The congratulations dish view loads with default settings and is
 * filled with the dish data before it is returned.
 */
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup;
using BB.Features.Chef.Popup.SpecialDishStampCard.Milestones;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;
using BB.Features.Chef.Domain.Sessions;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal class ChefSpecialDishStampCardPopupViewFactory : IChefSpecialDishStampCardPopupViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        /// <summary>
        /// This is a second resolver injected next to _chefResourcesPathResolver. Only
        /// CreateCookedDishViewAsync uses it.
        /// </summary>
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefSpecialDishStampCardPopupViewFactory(
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IChefResourcesPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _pathResolver = pathResolver;
        }
        
        public Task<IOperationResult<IChefSpecialDishStampCardPopup>> CreateChefSpecialDishStampCardPopupAsync(CancellationToken token)
        {
            var path = _chefResourcesPathResolver.GetSpecialDishStampCardPopupPath(_chefSession.Id);
            return _createResourceCommand.ExecuteAsync<IChefSpecialDishStampCardPopup>(path, DownloadSettings.WithHighPriority, token).AsInterfaceAsync<IChefSpecialDishStampCardPopup>();
        }
        
        /// <summary>
        /// The path is resolved inside the flow's creation delegate. Once the view is created, a
        /// second step fills its rewards component from milestone.Rewards with the same token.
        /// </summary>
        public Task<IOperationResult<IChefSpecialDishMilestoneView>> CreateMilestoneViewAsync(ChefSpecialDishMilestoneModel milestone, CancellationToken token)
        {
            return new ViewFactoryFlow<IChefSpecialDishMilestoneView>(() =>
            {
                string path = _chefResourcesPathResolver.GetSpecialDishMilestoneViewPath(_chefSession.Id, milestone.Id);
                return _createResourceCommand.ExecuteAsync<IChefSpecialDishMilestoneView>(path, DownloadSettings.WithHighPriority, token).AsInterfaceAsync<IChefSpecialDishMilestoneView>();
            }, token, "Create special dish milestone view").WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, milestone.Rewards, token)).RunAsync();
        }
        
        public async Task<IOperationResult<IChefMilestoneCongratulationsDishView>> CreateCookedDishViewAsync(ChefMilestoneCongratulationsDishViewModel dish, CancellationToken token)
        {
            var path = _pathResolver.GetCongratulationsSpecialDishViewPath(_chefSession.Id);
            var resource = await _createResourceCommand.ExecuteAsync<IChefMilestoneCongratulationsDishView>(path, DownloadSettings.Default, token);

            // The token may be cancelled after the load has already finished. In that case the
            // loaded view is disposed and a result with no view is returned instead.
            if (resource.IsCancelled || token.IsCancellationRequested)
            {
                resource.DisposeIfCompleted();
                return new OperationResult<IChefMilestoneCongratulationsDishView>();
            }
            
            var view = resource.Result;
            // The data is set before the result is built, so callers receive an already populated
            // view.
            view.SetData(dish);

            return new OperationResult<IChefMilestoneCongratulationsDishView>(view);
        }
    }
}
