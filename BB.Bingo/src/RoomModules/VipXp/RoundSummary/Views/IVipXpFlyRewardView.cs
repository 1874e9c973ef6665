/*
 * Declares a public fly reward view that takes an icon view, switches to a fly state, and awaits a
 * win state.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    public interface IVipXpFlyRewardView : IContentView, IDisposableOwner
    {
        void SetIcon(IContentView icon);

        void SetFlyState();

        Task SetWinStateAsync();
    }
}
