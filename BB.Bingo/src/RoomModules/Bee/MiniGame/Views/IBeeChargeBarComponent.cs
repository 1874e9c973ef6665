using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee charge bar component interface.
	/// </summary>
	internal interface IBeeChargeBarComponent
	{
		/// <summary>
		/// Sets hidden state.
		/// </summary>
		void SetHiddenState();

		/// <summary>
		/// Sets init state async.
		/// </summary>
		/// <returns></returns>
		Task SetInitStateAsync();

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();

		/// <summary>
		/// Sets skin state.
		/// </summary>
		/// <param name="mode"></param>
		void SetSkinState(int mode);

		/// <summary>
		/// Adjusts milestone progress bar.
		/// </summary>
		/// <param name="startMilestoneValue"></param>
		/// <param name="currentMilestoneValue"></param>
		/// <param name="endMilestoneValue"></param>
		/// <param name="isLast"></param>
		void AdjustMilestoneProgressBar(int startMilestoneValue, int currentMilestoneValue, int endMilestoneValue, bool isLast);

		/// <summary>
		/// Sets milestone progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetMilestoneProgress(float progress);

		/// <summary>
		/// Sets milestone reset state.
		/// </summary>
		/// <returns></returns>
		Task SetMilestoneResetStateAsync();

		/// <summary>
		/// Sets milestone progress state.
		/// </summary>
		void SetMilestoneProgressState();
	}
}
