/*
 * Declares a daub effect content view with one awaitable, cancellable show.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    public interface IMinionsDaubEffectView : IContentView
    {
        Task ShowAsync(CancellationToken token);
    }
}
