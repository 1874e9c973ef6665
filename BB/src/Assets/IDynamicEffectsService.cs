using Monosyne.Scene.V3;

namespace BB.Assets
{
    /// <summary>
    /// Starts the dynamic effects a scene's effect nodes ask for.
    /// </summary>
    public interface IDynamicEffectsService
    {
        void ActivateDynamicEffects(ContainerNode rootNode, string effectsPath);
    }
}
