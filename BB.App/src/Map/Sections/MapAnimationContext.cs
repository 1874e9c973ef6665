/*
 * Stores a deferred way to build a map animation from an IoC container, along with a task that
 * completes when SetEnded is called. The parameterized Create resolves a Func<TParameters,
 * TMapAnimation> and invokes it with the parameters captured here.
 */
using System;
using System.Threading.Tasks;
using Core.Utils;
using Ioc;

namespace BB.App.Map.Sections
{
	public class MapAnimationContext
	{
		internal readonly Func<IContainer, IMapAnimation> ResolveFunction;
		private readonly TaskCompletionSource<bool> _endCompletionSource;

		private MapAnimationContext(Func<IContainer, IMapAnimation> resolveFunction)
		{
			ResolveFunction = resolveFunction;
			_endCompletionSource = new TaskCompletionSource<bool>();
		}

		public Task WaitForEnd => _endCompletionSource.Task;

		public static MapAnimationContext Create<TMapAnimation>() where TMapAnimation : IMapAnimation
		{
			return new MapAnimationContext(container => container.Resolve<TMapAnimation>());
		}

		public static MapAnimationContext Create<TMapAnimation, TParameters>(TParameters parameters) where TMapAnimation : IMapAnimation<TParameters>
		{
			return new MapAnimationContext(container => container.Resolve<Func<TParameters, TMapAnimation>>().Invoke(parameters));
		}

		/// <summary>
		/// TaskCompletionSource.SetResult throws if the task has already completed, so this may be
		/// called only once per context.
		/// </summary>
		internal void SetEnded()
		{
			_endCompletionSource.SetResult(true);
		}
	}
}
