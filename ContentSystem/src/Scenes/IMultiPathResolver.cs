/*
 * Maps one requested path to candidate paths, tried in order by MultiPathSceneFactory.
 */
using System.Collections.Generic;

namespace ContentSystem.Scenes
{
	public interface IMultiPathResolver
	{
		IEnumerable<string> Resolve(string path);
	}
}
