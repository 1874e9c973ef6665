/*
 * Drawing button for the bonus drawing. DeactivateAnimation returns an IDisposable handle.
 */
using System;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringBonusDrawingButtonComponent : IColoringDrawingButtonComponent, IColoringDrawingComponent
{
	IDisposable DeactivateAnimation();
}
