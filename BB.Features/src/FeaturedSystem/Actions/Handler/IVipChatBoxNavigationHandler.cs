/*
 * Handles VIP chat box navigation within a view context, cancellably, and returns a
 * LinkActionHandlingResult.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler
{
    using BB.Controllers;
    using System.Threading;

    public interface IVipChatBoxNavigationHandler
    {
        LinkActionHandlingResult Navigate(IViewContext viewContext, CancellationToken token);
    }
}
