/*
 * Produces a link result that opens the support page. The command does not run until the caller
 * invokes the returned delegate, and its Interrupt behavior makes GameLinkActionHandler pass it to
 * InterruptAndContinueWithTask.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Support;
using BB.Controllers;
using System.Threading;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class ContactUsNavigationHandler : IContactUsNavigationHandler
    {
        private readonly IOpenSupportPageCommand _openSupportPageCommand;

        public ContactUsNavigationHandler(IOpenSupportPageCommand openSupportPageCommand)
        {
            _openSupportPageCommand = openSupportPageCommand;
        }


        public LinkActionHandlingResult Navigate(IViewContext viewContext, CancellationToken stopToken)
        {
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                () => _openSupportPageCommand.ExecuteAsync(viewContext, stopToken));
        }
    }
}
