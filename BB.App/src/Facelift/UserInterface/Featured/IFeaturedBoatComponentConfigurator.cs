/*
 * Configures a featured boat component asynchronously from its featured model and the shared
 * featured boats config, with cancellation through the token.
 */
using BB.App.Facelift.UserInterface.Featured.Views;
using System.Threading.Tasks;
using BB.Features.Facelift.UserInterface.Featured.Models;
using System.Threading;
using BB.App.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Featured
{
    public interface IFeaturedBoatComponentConfigurator
    {
        Task ConfigureAsync(
            IFeaturedBoatComponent component,
            FeaturedModel model,
            FeaturedBoatsConfig config,
            CancellationToken token);
    }
}
