/*
 * Finds scene metadata for a control type: types marked with SceneResourceAttribute get it from
 * ResourceMetadataUtils, any other type from a SceneMetadata entry registered in the container
 * under that type as key.
 */
using System;
using System.Reflection;
using Ioc;
using PackageAttributes;

namespace BB.Assets
{
	public struct SceneMetadata
	{
		public readonly string Path;

		public SceneMetadata(string path)
		{
			Path = path;
		}
	}

	public class UiControlSceneMetadataResolver : IUiControlSceneMetadataResolver
	{
		private readonly IContainer _container;

		public UiControlSceneMetadataResolver(IContainer container)
		{
			_container = container;
		}

		public SceneMetadata Resolve(Type type)
		{
			return type.GetTypeInfo().IsDefined(typeof(SceneResourceAttribute))
				? ResourceMetadataUtils.GetResourceMetadata(type)
				: _container.ResolveKeyed<SceneMetadata>(type);
		}
	}
}
