/*
 * Extensions on Game that read the default projection planes and viewport and queue actions for
 * the next frame or the pulser pass. A further extension sets Active on every child component.
 * FramePulseAction adapts a plain Action to the pulser interface.
 */
using System;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics;

namespace BB.MonosyneExt
{
	public static class GameExtensions
	{
		public static RectangleF GetCurrentProjection(this Game game)
		{
			return game.RenderSupport.DefaultProjectionState.Description.Planes;
		}

		public static ViewPort GetCurrentViewPort(this Game game)
		{
			return game.RenderSupport.DefaultRasterizerContext.ViewPort;
		}
		
		public static void ExecuteOnFramePulse(this Game game, Action action)
		{
			// The wrapper invokes the action on every Pulsate call it gets, and nothing here
			// removes it from the pass.
			game.PulserPass.Add(new FramePulseAction(action));
		}
		
		public static void ExecuteOnNextFrame(this Game game, Action action)
		{
			game.NextFrameActionPass.Add(action);
		}
		
		/// <summary>
		/// UNSAFE, do not use production
		/// 
		/// Only use for debug purposes!
		/// </summary>
		/// <param name="active">Whether the game's components should be active</param>
		public static void SetActive(this Game game, bool active)
		{
			var children = game.Children;
			
			foreach (GameComponent child in children)
			{
				child.Active = active;
			}
		}
	}
	
	public class FramePulseAction : IManualFramePulse
	{
		private readonly Action _action;

		/// <summary>
		/// Starts with an empty handler so Pulsate can raise it without a null check.
		/// </summary>
		public event Action<float> FramePulsate = (a) => {};

		public FramePulseAction(Action action)
		{
			_action = action;
		}

		public float TimeScale { get; set; }
		
		public void Pulsate(uint frameUid, float frameTime)
		{
			// The action runs before FramePulsate is raised with the frame time.
			_action.Invoke();
			FramePulsate(frameTime);
		}
	}
}
