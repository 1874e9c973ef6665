/*
 * Describes a disposable item view that reports its fly duration in milliseconds, accepts an item
 * count, and supplies a fly action to run.
 */
using System;
using BB.Assets;
using Monosyne.Actions;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Views
{
	internal interface IColoringItemView : IContentView, IDisposableOwner, IDisposable
	{
		float FlyDurationMs { get; }
		
		void SetItemCount(int value);
		AbstractAction GetFlyAction();
	}
}
