/*
 * Describes a round summary partial view that shows and hides asynchronously, displays an xp
 * percentage passed as a string, and adds or removes icon views.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    internal interface IVipXpStateView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        Task ShowVipXpAsync();

        Task HideVipXpAsync();

        void SetXpPercentage(string xpPercentage);

        void SetIcon(IContentView icon);

        void RemoveIcon(IContentView icon);
    }
}
