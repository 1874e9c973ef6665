/*
 * Extends the tooltip so that its container is lifted onto the shared top layer each time it is
 * shown. The handle from that lift is kept and disposed together with the component.
 */
using System;
using System.Runtime.CompilerServices;
using BB.Features.BlitzyFortune.Views.Common;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Views.Components
{
	internal class TopLayerTooltipComponent : TooltipComponent
	{
		private readonly IBlitzyFortuneTopLayerManager _topLayerManager;
		private IDisposable _tooltipOnTopLocation;

		public TopLayerTooltipComponent(
			InputManager inputManager,
			ContainerNode tooltipContainerNode,
			IControlComponentHolder tooltipStates,
			IBlitzyFortuneTopLayerManager topLayerManager,
			Func<Point, bool> isTouchAllowedFunc = null,
			Func<Point, bool> isWheelAllowedFunc = null,
			Func<AbstractPointerEvent, bool> isInPointFunc = null,
			bool shouldAcceptTouchOnHide = false,
			string showState = "show",
			string hideState = "default",
			bool allowMoveEvent = false)
			: base(inputManager, tooltipContainerNode, tooltipStates, isTouchAllowedFunc, isWheelAllowedFunc, isInPointFunc, shouldAcceptTouchOnHide, showState, hideState, allowMoveEvent)
		{
			this._topLayerManager = topLayerManager;
		}

		public override void Dispose()
		{
			// The base tooltip is disposed before the container is released from the top layer.
			base.Dispose();
			// The handle is null if the tooltip was never shown.
			_tooltipOnTopLocation.DisposeIfNotNull();
		}

		protected override void OnShown()
		{
			// The container is lifted before the base show logic runs, so it is already on the top
			// layer when that logic runs.
			_tooltipOnTopLocation = _topLayerManager.BringOnTop(TooltipContainerNode);
			base.OnShown();
		}
	}
}
