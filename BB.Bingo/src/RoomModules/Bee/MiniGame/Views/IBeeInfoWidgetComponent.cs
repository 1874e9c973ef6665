using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee info widget component.
	/// </summary>
	internal interface IBeeInfoWidgetComponent
	{
		/// <summary>
		/// Rewards component.
		/// </summary>
		IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// Sets hidden state.
		/// </summary>
		void SetHiddenState();

		/// <summary>
		/// Sets hide state.
		/// </summary>
		void SetHideState();

		/// <summary>
		/// Sets default state.
		/// </summary>
		void SetDefaultState();
	}
}
