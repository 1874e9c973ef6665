/*
 * Turns a button node into a press-and-hold source for zooming. The first touch event raises
 * HoldOnStarted, and the next up event raises HoldOnStopped. The _isHoldOn flag makes repeated
 * touch events during a hold, and up events with no prior touch, do nothing.
 */
using System;
using BB.Features.Views.Components;
using JetBrains.Annotations;
using Monosyne.Events;
using Monosyne.Misc;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound.Views
{
	internal class StoryTrailZoomButtonComponent : IButtonComponent
	{
		public event Action ButtonClicked = () => { };
		public event Action HoldOnStarted = () => { };
		public event Action HoldOnStopped = () => { };

		private bool _isHoldOn;

		public StoryTrailZoomButtonComponent([NotNull] AbstractButtonNode componentRootNode)
		{
			componentRootNode.TouchEvent += OnButtonTouchEvent;
		}

		public void EnableButton()
		{
		}

		public void DisableButton()
		{
		}

		private void OnButtonTouchEvent(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
		{
			if (!_isHoldOn && abstractTouchEvent is TouchEvent)
			{
				HoldOnStarted();
				_isHoldOn = true;
			}
			else if (_isHoldOn && abstractTouchEvent is UpEvent)
			{
				HoldOnStopped();
				_isHoldOn = false;
			}
		}
	}
}
