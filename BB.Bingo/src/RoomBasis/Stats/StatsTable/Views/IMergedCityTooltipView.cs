/*
 * Merged city tooltip shown for a duration given in milliseconds, as an awaitable and cancellable
 * task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    public interface IMergedCityTooltipView : IContentView
    {
        Task ShowAsync(float durationInMs, CancellationToken token);
    }
}
