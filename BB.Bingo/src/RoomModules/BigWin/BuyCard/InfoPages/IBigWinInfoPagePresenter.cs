using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;

namespace BB.Bingo.RoomModules.BigWin.BuyCard.InfoPages
{
	/// <summary>
	/// Big win tab info page presenter interface.
	/// </summary>
	internal interface IBigWinInfoPagePresenter
	{
		/// <summary>
		/// Initial tab view setup.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task SetupViewAsync(IPurchaseBundlesInfoPage view, CancellationToken token);
	}
}
