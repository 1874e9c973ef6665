/*
 * Describes a card bar view that raises fly-start, fly-finish and progress-change events and
 * reports its size and whether a trace is shown. It offers progress, capacity, position,
 * background-colour and trace setters, plus awaitable increase and completion displays.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
	internal interface IDaubAndFillCardBarView : IContentView, IDisposableOwner, IDisposable
	{
		event Action FlyStarted;
		event Action FlyFinished;
		event Action ProgressChanged;

		int Size { get; }
		bool IsTraceShown { get; }

		void AddProgress(int value);
		void SetCapacity(int size);
		void SetPosition(Vector2D position);
		void ShowTrace();
		Task ShowIncreaseAsync();
		Task ShowCompleteAsync();
		void SetBackgroundColor(Color color);
	}
}
