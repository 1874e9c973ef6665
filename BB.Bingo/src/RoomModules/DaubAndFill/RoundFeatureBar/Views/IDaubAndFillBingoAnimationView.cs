/*
 * Describes a disposable bingo animation view whose playback is awaited through a call that takes
 * no cancellation token.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
	internal interface IDaubAndFillBingoAnimationView : IContentView, IDisposableOwner, IDisposable
	{
		Task PlayAsync();
	}
}
