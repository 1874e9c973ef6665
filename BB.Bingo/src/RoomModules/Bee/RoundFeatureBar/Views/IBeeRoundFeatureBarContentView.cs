using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
	/// <summary>
	/// Bee round feature bar content view interface.
	/// </summary>
	internal interface IBeeRoundFeatureBarContentView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Boost timer view.
		/// </summary>
		IBoostTimerView FastModeTimerView { get; }

		/// <summary>
		/// Sets bingo received state.
		/// </summary>
		void SetBingoReceivedState();

		/// <summary>
		/// Sets waiting for bingo state async.
		/// </summary>
		/// <returns></returns>
		Task SetWaitingForBingoStateAsync();

		/// <summary>
		/// Sets waiting for next bingo state.
		/// </summary>
		void SetWaitingForNextBingoState();

		/// <summary>
		/// Sets good bingo cards count.
		/// </summary>
		/// <param name="count"></param>
		void SetGoodBingoCardsCount(int count);

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
