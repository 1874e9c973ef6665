/*
 * Declares awaitable generator steps. These add progress by amount, show a release with cooldown
 * state, cooldown length and new bar size, and fill the bar to max.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    internal interface IMinionsCardGeneratorUnit
    {
        Task AddProgressAsync(int amount, CancellationToken token);
        
        Task ShowGeneratorReleaseAsync(bool isCoolDownActive, int coolDownLength, int newBarSize, CancellationToken token);

        Task FillBarToMaxAsync(CancellationToken token);
    }
}
