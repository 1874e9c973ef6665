using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.RoomBasis.Bff.Badges;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.PreRoundWidget
{
	/// <summary>
	/// Bee pre round widget view interface.
	/// </summary>
	internal interface IBeePreRoundWidgetView : IBoostTimerView, IPreRoundUpgradeBffModeWidgetView, IDisposableOwner
	{
		/// <summary>
		/// Occurs when view is clicked.
		/// </summary>
		event Action WidgetClicked;

		/// <summary>
		/// Rewards component.
		/// </summary>
		IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// Sets lives count.
		/// </summary>
		/// <param name="count"></param>
		void SetLivesCount(int count);

		/// <summary>
		/// Adjusts milestone progress bar.
		/// </summary>
		/// <param name="startMilestoneValue"></param>
		/// <param name="currentMilestoneValue"></param>
		/// <param name="endMilestoneValue"></param>
		/// <param name="isLast"></param>
		void AdjustMilestoneProgressBar(int startMilestoneValue, int currentMilestoneValue, int endMilestoneValue, bool isLast);

		/// <summary>
		/// Hides bee head.
		/// </summary>
		void HideBeeHead();

		/// <summary>
		/// Shows bee head.
		/// </summary>
		void ShowBeeHead();

		/// <summary>
		/// Shows next mode async.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <param name="locked"></param>
		/// <returns></returns>
		Task ShowNextModeAsync(int modeIndex, bool locked, CancellationToken token);

		/// <summary>
		/// Shows back mode.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <param name="locked"></param>
		void ShowBackMode(int modeIndex, bool locked);

		/// <summary>
		/// Shows current static mode.
		/// </summary>
		void ShowCurrentStaticMode(int modeIndex);

		/// <summary>
		/// Shows rewards tooltip.
		/// </summary>
		void ShowRewardsTooltip();
	}
}
