/*
 * Expired daub alert tooltip. Hidden is a Task of Unit, so awaiting it yields only completion.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Ftue.BoostTooltip.Views {
    public interface IFtueExpiredDaubAlertTooltip : ITooltip, IDisposableOwner {
        Task<Unit> Hidden { get; }
    }
}
