/*
 * Selected-drawing component that raises a go-to-editor click, exposes its rewards component, and
 * plays lock and unlock animations as tasks.
 */
using BB.Features.Views.Components;
using System;
using System.Threading.Tasks;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringSelectedDrawingComponent : IColoringDrawingComponent
{
	event Action GoToEditorButtonClicked;

	IVisibleRewardsComponent DrawingRewardsComponent { get; }

	Task ShowLockAnimAsync();

	Task ShowUnlockAnimAsync();
}
