using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.BuyCard.InfoPages
{
    /// <summary>
    /// The bundles' info page tells of the big win of the selected mode: its part of the page shows
    /// only while the mode's big win is on, with the win's screen reward amount.
    /// </summary>
    internal class BigWinCommonInfoPagePresenter : IBigWinInfoPagePresenter
    {
        private const string BigWinPartId = "big_win";
        private const string AmountTextId = "big_win_amount_txt";

        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public BigWinCommonInfoPagePresenter(IBigWinInfoProvider bigWinInfoProvider, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _bigWinInfoProvider = bigWinInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public Task SetupViewAsync(IPurchaseBundlesInfoPage view, CancellationToken token)
        {
            var modeId = _bffModuleInfoProvider.SelectedMode.ModeId;
            var mode = _bigWinInfoProvider.InfoModel?.Modes.FirstOrDefault(m => m.ModeId == modeId);
            var bigWinPart = view.Content.FindById<AbstractNode>(BigWinPartId);
            if (bigWinPart == null)
            {
                return Task.CompletedTask;
            }

            bigWinPart.Visible = mode != null && mode.IsBigWinActive;
            if (bigWinPart.Visible)
            {
                view.Content.FindById<AbstractTextRendererNode>(AmountTextId)?.SetText(mode.ScreenRewardAmount.ToString());
            }

            return Task.CompletedTask;
        }
    }
}
