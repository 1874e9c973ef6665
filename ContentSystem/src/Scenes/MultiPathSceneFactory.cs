/*
 * Tries a scene path's resolved candidates in order and returns the first that loads; a
 * ContentException, such as one for a missing folder node, moves on to the next candidate except
 * on the last one.
 */
using System.Collections.Generic;
using System.Linq;
using ContentSystem.Resources;

namespace ContentSystem.Scenes
{
    public class MultiPathSceneFactory : SceneFactory
    {
        private readonly IMultiPathResolver _multiPathResolver;

        public MultiPathSceneFactory(ResourceFactory resourceFactory, IMultiPathResolver multiPathResolver) : base(resourceFactory)
        {
            _multiPathResolver = multiPathResolver;
        }


        internal override bool TryCreateResource<T>(string path, bool initialize, out Resource<T> res)
        {
            IEnumerable<string> paths = _multiPathResolver.Resolve(path);
            // An empty candidate list returns false, and other exception types end the search at
            // once.
            foreach (string resolvedPath in paths)
            {
                try
                {
                    if (base.TryCreateResource(resolvedPath, initialize, out res))
                    {
                        return true;
                    }
                }
                catch (ContentException) when (resolvedPath != paths.Last())
                {
                    // Folder for this candidate is missing; try the next one.
                }
            }

            res = null;
            return false;
        }
    }
}
