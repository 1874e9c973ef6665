/*
 * Runs an action on the next FramePulsate event only, because the local handler unsubscribes
 * itself before invoking the action.
 */
using System;
using Monosyne;

namespace BB.MonosyneExt
{
	public static class FramePulseExtensions
	{
		public static void AddOnce(this IFramePulse framePulse, Action action)
		{
			framePulse.FramePulsate += OnFramePulsateOnce;
			
			void OnFramePulsateOnce(float f)
			{
				framePulse.FramePulsate -= OnFramePulsateOnce;
				action.Invoke();
			}
		}
	}
}
