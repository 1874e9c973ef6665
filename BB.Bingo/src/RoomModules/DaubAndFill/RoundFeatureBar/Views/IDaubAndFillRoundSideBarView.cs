/*
 * Describes the round side bar. It exposes a progress target world position, its ProgressBarNode
 * and a completion flag. It also awaits a form change and sets the splash, the count, the mode and
 * the bar size.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
	internal interface IDaubAndFillRoundSideBarView : IContentView, IDisposableOwner, IDisposable
	{
		Vector2D ProgressTargetWorldPosition { get; }
		
		ProgressBarNode ProgressBarNode { get; }

		bool IsBarCompleted { get; }

		Task ChangeFormBarAsync();
		void ShowSplash();
		void ChangeCount(int count);
		void SetMode(int mode);
		void SetBarSize(int barSize);
	}
}
