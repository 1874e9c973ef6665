/*
 * Decorates an IOneConnect so that Authenticate and OpenCustomPage show a fade node while the
 * inner call runs; Logout passes straight through. The node is added to the event propagator's
 * root on the game thread before the call. It is removed there in a finally block, so it also goes
 * when the call fails.
 */
using System;
using System.Threading.Tasks;
using OneConnect;
using static BB.MonosyneExt.NodeExtensions;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.OneConnect
{
	public class OneConnectFadeGameDecorator : IOneConnect, IDisposable
	{
		private const float Fade = 0.8f;
		
		private readonly Monosyne.Scene.V3.EventPropagator _propogator;
		private readonly IOneConnect _oneConnect;
		private readonly Monosyne.Threading.IThreadEnvironment _threadEnvironment;
		
		private readonly BB.MonosyneExt.Scene.FadeNode _fadeSceneObject;
		
		public OneConnectFadeGameDecorator(IOneConnect oneConnect, Monosyne.Game game, Monosyne.Scene.V3.EventPropagator propogator)
		{
			_oneConnect = oneConnect;
			_propogator = propogator;
			_threadEnvironment = game.Platform.GameThreadEnvironment;
			
			_fadeSceneObject = new BB.MonosyneExt.Scene.FadeNode(game, Fade)
			{
				Id = "OneConnectFadeGameDecorator._fadeSceneObject"
			};
		}

		public Task<OneConnectId> Authenticate() => WrapAsync(() => _oneConnect.Authenticate());
		public Task<OneConnectId> OpenCustomPage(string pageId, string payload) => WrapAsync(() => _oneConnect.OpenCustomPage(pageId, payload));
		public Task Logout() => _oneConnect.Logout();

		public void Dispose()
		{
			_fadeSceneObject.Dispose();
		}
		
		private async Task<OneConnectId> WrapAsync(Func<Task<OneConnectId>> func)
		{
			// The root is cast through object to ContainerNode; a root of another type throws
			// InvalidCastException here, before any fade is added.
			ContainerNode container = (ContainerNode)(object)_propogator.Root;

			try
			{
				_threadEnvironment.MarshalAsync(() =>
				{
					container.AddChild(_fadeSceneObject);
				});

				return await func();
			}
			finally
			{
				_threadEnvironment.MarshalAsync(() =>
				{
					// HasParent guards the removal in case the node was never attached or has
					// already been detached.
					if (_fadeSceneObject.HasParent())
					{
						_fadeSceneObject.RemoveFromParent();
					}
				});
			}
		}
	}
}
