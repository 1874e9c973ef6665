/*
 * Command that opens the special dish info popup. It resolves the popup path from the session id,
 * then has the generic popup command create and show an IChefSpecialDishInfoPopup with a Unit
 * result in the given view context and token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal class ShowSpecialDishInfoPopupCommand : IShowSpecialDishInfoPopupCommand
    {
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowSpecialDishInfoPopupCommand(
            ChefSession chefSession,
            IChefResourcesPathResolver resourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory)
        {
            _showingBehaviorFactory = showingBehaviorFactory;
            _chefSession = chefSession;
            _resourcesPathResolver = resourcesPathResolver;
            _showPopupCommand = showPopupCommand;
        }

        public Task ExecuteAsync(string dishName, IViewContext viewContext, CancellationToken token)
        {
            // The returned task is the popup command's own. The dish name goes in through the
            // setup callback, and a fresh showing behavior comes from the factory on every call.
            return _showPopupCommand.CreateAndShowPopupAsync<IChefSpecialDishInfoPopup, Unit>(
                _resourcesPathResolver.GetSpecialDishInfoPopupPath(_chefSession.Id),
                viewContext,
                token,
                p => p.SetDishName(dishName),
                _showingBehaviorFactory.Invoke().Create());
        }
    }
}
