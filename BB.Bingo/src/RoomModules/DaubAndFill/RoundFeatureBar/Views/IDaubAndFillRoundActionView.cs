/*
 * Describes a disposable action view that hands out complete, default and idle interval actions
 * for a caller to run.
 */
using System;
using BB.Assets;
using Monosyne.Actions.Interval;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
	internal interface IDaubAndFillRoundActionView : IContentView, IDisposableOwner, IDisposable
	{
		AbstractIntervalAction GetCompleteAction();

		AbstractIntervalAction GetDefaultAction();

		AbstractIntervalAction GetIdleAction();
	}
}
