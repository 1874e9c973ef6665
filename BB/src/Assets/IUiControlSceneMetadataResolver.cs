using System;

namespace BB.Assets
{
    /// <summary>
    /// Gives the scene a view type is created from.
    /// </summary>
    public interface IUiControlSceneMetadataResolver
    {
        SceneMetadata Resolve(Type type);
    }
}
