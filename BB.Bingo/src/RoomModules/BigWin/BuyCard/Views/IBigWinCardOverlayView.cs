using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BigWin.BuyCard.Views
{
	/// <summary>
	/// Big win card overlay view interface.
	/// </summary>
	internal interface IBigWinCardOverlayView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Badge resource path.
		/// </summary>
		string BadgePath { set; }
		
		/// <summary>
		/// Shows upgraded.
		/// </summary>
		void ShowUpgraded();
		
		/// <summary>
		/// Shows downgraded.
		/// </summary>
		void ShowDowngraded();
		
		/// <summary>
		/// Shows.
		/// </summary>
		void Show();
		
		/// <summary>
		/// Hides.
		/// </summary>
		void Hide();
	}
}
