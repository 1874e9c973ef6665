using System;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Models;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Views;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Bee.ScrollableMap
{
	/// <summary>
	/// Bee scrollable map component interface.
	/// </summary>
	internal interface IBeeScrollableMapComponent
	{
		/// <summary>
		/// Occurs when map is scrolled.
		/// </summary>
		event Action<BeeScrollableMapProgressModel> ScrollEvent;

		/// <summary>
		/// Size of the one section.
		/// </summary>
		Size SectionSize { get; }

		/// <summary>
		/// Points per one section.
		/// </summary>
		float SectionPoints { get; }

		/// <summary>
		/// Top progress initial offset.
		/// </summary>
		float TopProgressOffsetPoints { get; }

		/// <summary>
		/// Bottom progress initial offset.
		/// </summary>
		float BottomProgressOffsetPoints { get; }

		/// <summary>
		/// Progress.
		/// </summary>
		BeeScrollableMapProgressModel Progress { get; }

		/// <summary>
		/// Sets section factory.
		/// </summary>
		/// <param name="factory"></param>
		/// <param name="sectionsInitialCapacity"></param>
		void SetSectionFactory(Func<IBeeScrollableMapSectionView> factory, int sectionsInitialCapacity);

		/// <summary>
		/// Setups progress.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="max"></param>
		/// <param name="perSectionPoints"></param>
		/// <param name="isManualScrollEnabled"></param>
		void SetupProgress(float value, float max, float perSectionPoints, bool isManualScrollEnabled = false);

		/// <summary>
		/// Scrolls to position async.
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="scrollDirection"></param>
		/// <param name="speedPerPointMs"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ScrollToProgressAsync(
			float progress, 
			BeeScrollableMapScrollDirection scrollDirection, 
			int speedPerPointMs, 
			CancellationToken token);

		/// <summary>
		/// Sets scroll bar.
		/// </summary>
		/// <param name="scrollBar"></param>
		void SetScrollBar(AbstractScrollBarNode scrollBar);

		/// <summary>
		/// Sets background progress bar.
		/// </summary>
		/// <param name="progressBar"></param>
		void SetBackgroundProgressBar(ProgressBarNode progressBar);

		/// <summary>
		/// Adds child to the progress.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="progress"></param>
		void AddChildToProgress(IContentView view, float progress);
	}
}
