/*
 * Creates, shows and awaits the collection pass expired popup in a given view context, using the
 * path resolver for its asset path and one showing behavior made at construction.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.ExpiredPopup.Popup;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.CollectionPass.ExpiredPopup
{
    public class ShowCollectionPassExpirePopupCommand : IShowCollectionPassExpirePopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly IShowingBehavior _showingBehavior;

        private readonly ICollectionPassPathResolver _pathResolver;

        public ShowCollectionPassExpirePopupCommand(IShowPopupCommand showPopupCommand,
            ShowingBehaviorFactory showingBehaviorFactory, ICollectionPassPathResolver pathResolver)
        {
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            // Created once, so every execution of this command reuses the same showing behavior.
            _showingBehavior = showingBehaviorFactory.Create();
        }

        public Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The task ends when the popup closes or the token cancels it; Unit means there is no
            // result value.
            return _showPopupCommand.CreateAndShowPopupAsync<ICollectionPassExpiredPopup, Unit>(
                _pathResolver.ResolveExpiredPopupViewPath(), viewContext,
                token, null, _showingBehavior);
        }
    }
}
