/*
 * Badge view that shows balloons by skin name, or switches from an old skin to a new one as a
 * cancellable task.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Balloons.BffBadge.Views
{
    public interface IBalloonsBffBadgeView : IContentView
    {
        void ShowBalloons(string skinName);
        Task SwitchBalloonsAsync(string newSkin, string oldSkin, CancellationToken token);
    }
}
