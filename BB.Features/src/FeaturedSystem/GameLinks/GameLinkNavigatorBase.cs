/*
 * Routes calls made through the untyped navigator interface to a typed abstract Navigate,
 * converting the link action data to the subclass's type parameter and passing the link, context
 * and token through unchanged.
 */
using System.Threading;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks.Models;

namespace BB.Features.FeaturedSystem.GameLinks
{
    /// <summary>
    /// Typed base for navigators; subclasses receive link data already cast to their own type.
    /// </summary>
    public abstract class GameLinkNavigatorBase<TLinkActionData> : IGameLinkNavigator
    {
        protected abstract LinkActionHandlingResult Navigate(string link, TLinkActionData linkActionData,
            GameLinkContext gameLinkContext, CancellationToken token);

        /// <summary>
        /// Being an explicit implementation, this untyped entry is reachable only through
        /// IGameLinkNavigator.
        /// </summary>
        LinkActionHandlingResult IGameLinkNavigator.Navigate(string link, LinkActionData linkActionData,
            GameLinkContext gameLinkContext, CancellationToken token)
        {
            // Casting through object lets the conversion compile for any type argument; data of a
            // mismatched type fails here with InvalidCastException.
            return Navigate(link, (TLinkActionData)(object)linkActionData, gameLinkContext, token);
        }
    }
}
