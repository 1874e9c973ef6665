/*
 * Fills the bundles' info page with big win badges. For each badge enabled in the currently
 * selected mode, it looks up the placeholder whose id carries the badge's index, creates the badge
 * view for the badge's type, and adds it scaled into that placeholder. Badges are created one
 * after another, and each is awaited before the next.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.BuyCard.InfoPages
{
    /// <summary>
    /// The bundles' info page shows the big win badge of each bundle whose big win is on in the
    /// selected mode, in the bundle's badge placeholder ("badge_ph_{index}").
    /// </summary>
    internal class BigWinBoostersInfoPagePresenter : IBigWinInfoPagePresenter
    {
        private const string BadgePlaceholderIdFormat = "badge_ph_{0}";

        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBigWinViewsFactory _bigWinViewsFactory;

        public BigWinBoostersInfoPagePresenter(IBigWinInfoProvider bigWinInfoProvider, IBffModuleInfoProvider bffModuleInfoProvider, IBigWinViewsFactory bigWinViewsFactory)
        {
            _bigWinInfoProvider = bigWinInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bigWinViewsFactory = bigWinViewsFactory;
        }

        public async Task SetupViewAsync(IPurchaseBundlesInfoPage view, CancellationToken token)
        {
            // With no info model there are no badges to show, so the page is left as it is.
            if (_bigWinInfoProvider.InfoModel == null)
            {
                return;
            }

            foreach (var badgeInfo in _bigWinInfoProvider.GetEnabledBadgesInfos(_bffModuleInfoProvider.SelectedMode.ModeId))
            {
                var placeholder = view.Content.FindById<ContainerNode>(string.Format(BadgePlaceholderIdFormat, badgeInfo.Index));
                // A page without a placeholder for this index just skips the badge; for index 2
                // the id looked up is badge_ph_2.
                if (placeholder == null)
                {
                    continue;
                }

                var result = await _bigWinViewsFactory.CreateBuyCardBadgeViewAsync(badgeInfo.Type, token);
                // On cancellation the loop stops and badges already added stay on the page; only a
                // view that completed but will not be used is disposed.
                if (result.IsCancelled || token.IsCancellationRequested)
                {
                    result.DisposeIfCompleted();
                    return;
                }

                placeholder.AddWithScaling(result.Result);
            }
        }
    }
}
