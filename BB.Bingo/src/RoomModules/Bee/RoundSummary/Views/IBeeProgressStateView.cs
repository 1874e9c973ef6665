using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
	/// <summary>
	/// Bee progress state view interface.
	/// </summary>
	public interface IBeeProgressStateView : IRoundSummaryPartialView,
		IDisposableOwner
	{
		/// <summary>
		/// Sets progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetProgress(int progress);

		/// <summary>
		/// Sets additional progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetAdditionalProgress(int progress);

		/// <summary>
		/// Shows progress async.
		/// </summary>
		/// <param name="currentMode"></param>
		/// <returns></returns>
		Task ShowProgressAsync(int currentMode);

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
