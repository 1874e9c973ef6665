/*
 * Creates scene components from content: the resource factory loads the component together with
 * its node usage, Initialize optionally runs on it, and the Create methods either give the scene
 * ownership of that resource or throw ContentException when nothing loaded.
 */
using ContentSystem.Resources;
using Monosyne.Components;

namespace ContentSystem.Scenes
{
	public class SceneFactory
	{
		private readonly ResourceFactory _resourceFactory;


		public SceneFactory(ResourceFactory resourceFactory)
		{
			_resourceFactory = resourceFactory;
		}


		public bool TryCreateAndInitialize<T>(string path, out T obj) where T : GameComponent
		{
			return TryCreate(path, true, out obj);
		}


		public T CreateAndInitialize<T>(string path) where T : GameComponent
		{
			return Create<T>(path, true);
		}


		public T Create<T>(string path, bool initialize) where T : GameComponent
		{
			if (TryCreate(path, initialize, out T obj))
			{
				return obj;
			}

			throw new ContentException($"Could not load scene '{path}'");
		}


		public bool TryCreate<T>(string path, bool initialize, out T scene) where T : GameComponent
		{
			scene = default(T);
			if (TryCreateResource(path, initialize, out Resource<T> resource))
			{
				scene = resource.Value;
				// The scene becomes owner of its own Resource, tying the content node's usage to
				// the scene.
				scene.AddOwnership(resource);

				return true;
			}

			return false;
		}


		internal Resource<T> CreateResource<T>(string path, bool initialize) where T : GameComponent
		{
			if (TryCreateResource(path, initialize, out Resource<T> res))
			{
				return res;
			}

			throw new ContentException($"Could not load scene '{path}'");
		}


		/// <summary>
		/// Overridden by MultiPathSceneFactory; exceptions from loading pass through, and a null
		/// load returns false with res null.
		/// </summary>
		internal virtual bool TryCreateResource<T>(string path, bool initialize, out Resource<T> res) where T : GameComponent
		{
			res = _resourceFactory.LoadResource<T>(path);
			if (res == null)
			{
				return false;
			}

			if (initialize)
			{
				res.Value.Initialize();
			}

			return true;
		}
	}
}
