/*
 * Lets callers watch pointer input from the InputManager for as long as they hold the IDisposable
 * that Register returns. Each registration subscribes to PropagatingEvent. For every pointer event
 * it works out the event kind, and if that kind is among the registration's flags it accepts the
 * event when the strategy is Ignore, then runs the callback. Disposing unsubscribes and drops the
 * callback.
 */
using System;
using Monosyne.Events;
using BB.UI;
namespace BB.Features.Utils.Input
{
	public class InputListener : IInputListener
	{
		/// <summary>
		/// One subscription per Register call, holding the strategy, the event flags and the
		/// callback for that caller.
		/// </summary>
		private sealed class Registration : IDisposable
		{
			private readonly InputManager _inputManager;

			public readonly InputListenerStrategy Strategy;

			public readonly InputListenerEventType Events;

			public Action Callback;

			public Registration(InputManager inputManager, InputListenerStrategy strategy, InputListenerEventType events, Action callback)
			{
				Strategy = strategy;
				Events = events;
				Callback = callback;
				_inputManager = inputManager;
				_inputManager.PropagatingEvent += OnPropagatingEvent;
			}

			public void Dispose()
			{
				_inputManager.PropagatingEvent -= OnPropagatingEvent;
				// The callback is cleared as well, so an event already being delivered during
				// disposal calls nothing.
				Callback = null;
			}

			private void OnPropagatingEvent(Event e)
			{
				AbstractPointerEvent abstractPointerEvent = e as AbstractPointerEvent;
				if (abstractPointerEvent != null)
				{
					HandlePointerEvent(this, abstractPointerEvent);
				}
			}
		}

		private readonly InputManager _inputManager;

		public InputListener(InputManager inputManager)
		{
			_inputManager = inputManager;
		}

		public IDisposable Register(InputListenerStrategy strategy, InputListenerEventType events = InputListenerEventType.Any, Action callback = null)
		{
			return new Registration(_inputManager, strategy, events, callback);
		}

		/// <summary>
		/// Gesture types are tested first, so a type that is both a gesture and an
		/// AbstractTouchEvent counts as Gesture. Any pointer event matching none of these tests
		/// maps to Any.
		/// </summary>
		private static InputListenerEventType ResolveEventType(AbstractPointerEvent ape)
		{
			if (ape is TapEvent || ape is LongTouchEvent || ape is SwipeEvent || ape is PinchEvent)
			{
				return InputListenerEventType.Gesture;
			}
			if (ape is AbstractTouchEvent)
			{
				return InputListenerEventType.Touch;
			}
			if (ape is PointerMoveEvent)
			{
				return InputListenerEventType.Move;
			}
			if (ape is WheelEvent)
			{
				return InputListenerEventType.Wheel;
			}
			return InputListenerEventType.Any;
		}

		private static void HandlePointerEvent(Registration registration, AbstractPointerEvent ape)
		{
			InputListenerEventType inputListenerEventType = ResolveEventType(ape);
			// A flag test on the registration's mask. With Events = Touch | Move, a
			// PointerMoveEvent resolves to Move and passes, while a WheelEvent resolves to Wheel
			// and is skipped.
			if (registration.Events.HasFlag(inputListenerEventType))
			{
				// Only the Ignore strategy accepts the event; other strategies leave it untouched
				// and just run the callback.
				if (registration.Strategy == InputListenerStrategy.Ignore)
				{
					ape.Accept();
				}
				registration.Callback?.Invoke();
			}
		}
	}
}
