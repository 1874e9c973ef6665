using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
	/// <summary>
	/// Bee round feature bar view interface.
	/// </summary>
	internal interface IBeeRoundFeatureBarView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Returns world target position for progress bar widgieds as MGT
		/// </summary>
		Vector2D GetProgressTargetWorldPosition { get; }

		/// <summary>
		/// Bar content view.
		/// </summary>
		IBeeRoundFeatureBarContentView BarContentView { get; }

		/// <summary>
		/// Sets bar content view.
		/// </summary>
		/// <param name="barContentView"></param>
		void SetBarContentView(IBeeRoundFeatureBarContentView barContentView);

		/// <summary>
		/// Sets bingo received state.
		/// </summary>
		void SetBingoReceivedState();

		/// <summary>
		/// Set waiting for bingo state async.
		/// </summary>
		/// <returns></returns>
		Task SetWaitingForBingoStateAsync();

		/// <summary>
		/// Sets waiting for next bingo state.
		/// </summary>
		void SetWaitingForNextBingoState();

		/// <summary>
		/// Sets goot bingo cards cound.
		/// </summary>
		/// <param name="count"></param>
		void SetGoodBingoCardsCount(int count);

		/// <summary>
		/// Sets bee lives count.
		/// </summary>
		/// <param name="count"></param>
		void SetBeeLives(int count);
	}
}
