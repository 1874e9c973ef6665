using Monosyne.Actions;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee lives counger component interface.
	/// </summary>
	internal interface IBeeLivesCounterComponent
	{
		/// <summary>
		/// Occurs when component is ready to change lives count.
		/// </summary>
		event Action ReadyToChangeLivesCount;

		/// <summary>
		/// Sets lives count.
		/// </summary>
		/// <param name="count"></param>
		void SetLivesCount(int count);

		/// <summary>
		/// Sets no bingo state.
		/// </summary>
		Task SetNoBingoStateAsync();

		/// <summary>
		/// Sets hit state.
		/// </summary>
		Task SetHitStateAsync();

		/// <summary>
		/// Sets hidden state.
		/// </summary>
		void SetHiddenState();

		/// <summary>
		/// Sets show state.
		/// </summary>
		void SetShowState();

		/// <summary>
		/// Gets lives replenishment action.
		/// </summary>
		/// <param name="oldLivesCount"></param>
		/// <param name="newLivesCount"></param>
		/// <param name="incrementDurationMs"></param>
		/// <returns></returns>
		AbstractAction GetLivesReplenishmentAction(int oldLivesCount, int newLivesCount, int incrementDurationMs);
	}
}
